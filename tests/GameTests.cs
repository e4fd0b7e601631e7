/*
 * Exercises the game's behaviours by building small scenes in code and stepping Engine.Frame by
 * hand. The constructor rebuilds the scene before every test, because the engine's object list and
 * the singletons are static, and the helpers add characters, linked nav points and tables to it.
 * Run advances game time at 20 frames a second, and most tests loop frames until a condition
 * holds, with a frame cap that turns a stall into a failed assertion. The last test runs the start
 * program itself and checks what it prints.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scene is static. Each starts from an empty scene.
public class GameTests
{
    /// <summary>
    /// The same image serves the characters and the ideas, so tests can find a renderer by
    /// comparing against this sprite reference.
    /// </summary>
    private readonly Sprite _sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(), 32);

    /// <summary>
    /// Engine.Clear destroys what earlier tests left, and NavMaster and GameManager set their
    /// static instance at once, because AddComponent runs Awake.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        new GameObject().AddComponent<NavMaster>();
        // The prefab stays in the scene as an ordinary object; Instantiate copies its
        // SpriteRenderer and Idea for each idea made.
        var ideaPrefab = new GameObject();
        ideaPrefab.AddComponent<SpriteRenderer>();
        ideaPrefab.AddComponent<Idea>();
        var gameManager = new GameObject().AddComponent<GameManager>();
        gameManager.ideaPrefab = ideaPrefab;
        gameManager.ideaImages.Add(_sprite);
    }

    private GameObject Character(Vector3 position, Teampoint team = null)
    {
        var character = new GameObject().Create(position).AddMovementComponent(2f)
                                        .AddCharacterRendererComponent(_sprite).AddCharacterComponent();
        character.GetComponent<CharacterComponent>().SetTeam(team);
        return character;
    }

    /// <summary>
    /// Links go both ways, as the pathfinding expects; a null link is false under the implicit
    /// bool, so the first point of a chain stays unlinked.
    /// </summary>
    private static NavPoint Point(float x, float y, NavPoint link = null)
    {
        var point = new GameObject().Create(new Vector3(x, y, 0)).AddComponent<NavPoint>();
        if (link)
        {
            point.links.Add(link);
            link.links.Add(point);
        }
        return point;
    }

    /// <summary>
    /// Teampoint's Awake adds its idea holder at once, so Ideas can read a table before any frame;
    /// chairs are separate objects placed by position only.
    /// </summary>
    private static Teampoint Table(Vector3 position, params Vector3[] chairs)
    {
        var table = new GameObject().Create(position).AddComponent<Teampoint>();
        table.chairs.AddRange(chairs.Select(chair => new GameObject().Create(chair).AddComponent<Chair>()));
        return table;
    }

    /// <summary>
    /// Runs seconds times 20 frames of 0.05 s; for example, Run(4.5f) gives 90 frames and Run(1.5f)
    /// gives 30.
    /// </summary>
    private static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 20; i++)
            Engine.Frame(0.05f);
    }

    /// <summary>
    /// Works for a table or for a character's transform alike, since GetComponent looks on the
    /// component's GameObject.
    /// </summary>
    private static int Ideas(Component holder) => holder.GetComponent<IdeaHolderComponent>().GetAllIdeas().Count;

    [Fact]
    public void CharacterMovesAtItsSpeedAndSwaysOnlyWhileWalking()
    {
        var character = Character(new Vector3());
        var movement = character.GetComponent<MovementComponent>();
        // The first frame runs each Start, so the sprite child exists for the lookup below.
        Engine.Frame(0.05f);
        var body = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.sprite == _sprite).transform;
        var rest = body.localPosition;
        movement.SetMovementDirection(new Vector3(1, 0, 0));
        Run(1);
        // With a direction but no speed rate set, the character is expected not to move at all.
        Assert.Equal(0, character.transform.position.x);

        movement.SetMovementSpeedRate(1f);
        var swayed = false;
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame(0.05f);
            swayed |= body.localRotation.eulerAngles.z != 0;
        }
        // At speed 2 and rate 1, the 20 frames of 0.05 s cover exactly 2 units.
        Assert.Equal(2f, character.transform.position.x, 3);
        Assert.True(swayed);

        movement.SetMovementDirection(new Vector3());
        Run(0.1f);
        // A tenth of a second after stopping, the body is back at its rest offset with no tilt, so
        // the sway happens only while walking.
        Assert.Equal(rest, body.localPosition);
        Assert.Equal(0, body.localRotation.eulerAngles.z);

        var tableSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2());
        new GameObject().Create(new Vector3(5, 5, 0)).AddSimpleRendererComponent(tableSprite);
        Engine.Frame(0.05f);
        var tableRenderer = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.sprite == tableSprite);
        // The table's sprite child has local position zero, so its world position is the table's
        // own (5, 5, 0).
        Assert.Equal(new Vector3(5, 5, 0), tableRenderer.transform.position);
    }

    [Fact]
    public void PathsHaveTheFewestPoints()
    {
        var a = Point(0, 0);
        // Builds a four-point chain a, (2,0), (4,0), d and then adds a direct a to d link, so the
        // shortest path has two points instead of four.
        var d = Point(4, 2, Point(4, 0, Point(2, 0, a)));
        d.links.Add(a);
        a.links.Add(d);
        var alone = Point(9, 9);

        Assert.Equal(new[] { a, d }, NavMaster.instance.GetPathFromTo(a, d));
        // From a point to itself the path holds that one point; a point with no links gives an
        // empty path.
        Assert.Equal(new[] { a }, NavMaster.instance.GetPathFromTo(a, a));
        Assert.Empty(NavMaster.instance.GetPathFromTo(a, alone));
    }

    [Fact]
    public void PersonWalksAlongTheLinksToAFreeChairOfItsTeamAndWorksIt()
    {
        // The links form an L from (0,0) to (2,0) and up to (2,2), next to the chair at (2, 2.5).
        var a = Point(0, 0);
        Point(2, 2, Point(2, 0, a));
        var table = Table(new Vector3(3, 2.5f, 0), new Vector3(2, 2.5f, 0));
        var chair = table.chairs[0];
        var person = Character(new Vector3(), table);
        person.AddComponent<PersonController>();

        // Capped at 1200 frames, or 60 s; each frame the person must stay within 0.16 of the x
        // axis or of the x = 2 column, that is on the links, never cutting across.
        for (int i = 0; i < 1200 && !chair.isWorking; i++)
        {
            Engine.Frame(0.05f);
            var position = person.transform.position;
            Assert.True(position.y < 0.16f || Mathf.Abs(position.x - 2) < 0.16f, "left the links at " + position);
        }
        Assert.True(chair.isWorking);
        Assert.False(chair.isFree);
        Assert.Equal(chair.transform.position, person.transform.position);
    }

    [Fact]
    public void TableGivesEachChairOnceAndTurnsWorkedChairTimeIntoIdeas()
    {
        var table = Table(new Vector3(), new Vector3(1, 0, 0), new Vector3(2, 0, 0));
        Engine.Frame(0.05f);
        // Chairs come out in list order and each is marked taken, so the third call finds none
        // free.
        var first = table.GetFreeChair();
        var second = table.GetFreeChair();
        Assert.Same(table.chairs[0], first);
        Assert.Same(table.chairs[1], second);
        Assert.Null(table.GetFreeChair());

        first.isWorking = second.isWorking = true;
        // Two worked chairs add 2 seconds of work per second: 4.5 s gives 9, below the 10 an idea
        // needs, and one more second reaches 11, making one idea with 1 left over.
        Run(4.5f);
        Assert.Equal(0, Ideas(table));
        Run(1);
        Assert.Equal(1, Ideas(table));

        var idea = table.GetRandomIdea();
        Assert.NotNull(idea);
        Assert.Equal(0, Ideas(table));
        Assert.Null(table.GetRandomIdea());
    }

    [Fact]
    public void IdeaHolderKeepsOneIdeaASlotAndTurnsHiddenIdeasAway()
    {
        var holder = IdeaHolderComponent.Create(new GameObject().Create(new Vector3(3, 3, 0)));
        // After nine calls the holder is expected to be full; distinct positions show each idea
        // got its own slot, and slot offsets of at most 1 scaled by 0.5 keep each within about
        // 0.71 of the holder.
        for (int i = 0; i < 9; i++)
            holder.CreateIdea(false);
        var ideas = holder.GetAllIdeas();
        Assert.Null(holder.CreateIdea(false));
        Assert.Equal(ideas.Count, holder.ideasCount);
        Assert.Equal(ideas.Count, ideas.Select(idea => (Vector2)idea.transform.position).Distinct().Count());
        Assert.All(ideas, idea => Assert.True(Vector2.Distance(idea.transform.position, new Vector3(3, 3, 0)) < 1));

        var removed = ideas[0];
        holder.RemoveIdea(removed);
        Assert.DoesNotContain(removed, holder.GetAllIdeas());
        Assert.Equal(ideas.Count - 1, holder.ideasCount);

        // With hideAll set, the holder's ideas count as not active, and another holder refuses
        // such an idea as it refuses null, while the idea removed earlier is taken and counted as
        // active.
        holder.hideAll = true;
        Assert.Equal(0, holder.GetActiveIdeasAmount());
        var other = IdeaHolderComponent.Create(new GameObject());
        Assert.False(other.AddIdea(holder.GetRandomIdea()));
        Assert.False(other.AddIdea(null));
        Assert.True(other.AddIdea(removed));
        Assert.Equal(1, other.GetActiveIdeasAmount());

        // With no images GetIdeaImage returns null, and CreateIdea is then expected to give null.
        GameManager.instance.ideaImages.Clear();
        Assert.Null(other.CreateIdea(false));
    }

    [Fact]
    public void DesignerStealsAnIdeaFromAnotherTeamAndHandsItToItsOwn()
    {
        var a = Point(0, 0);
        var c = Point(4, 0, Point(2, 0, a));
        var workers = Table(new Vector3(0, 1, 0), new Vector3(0, 0.5f, 0));
        var designers = Table(new Vector3(4, 1, 0), new Vector3(4, 0.5f, 0));
        Character(a.transform.position, workers).AddComponent<PersonController>();
        var designer = Character(c.transform.position, designers);
        designer.AddComponent<GDesignerController>();

        Idea stolen = null;
        // The cap is 6000 frames, or 300 s of play; the idea is caught on the first frame the
        // designer carries one, and the ?? keeps it once found.
        for (int i = 0; i < 6000 && Ideas(designers) == 0; i++)
        {
            Engine.Frame(0.05f);
            stolen = stolen ?? designer.GetComponent<IdeaHolderComponent>().GetRandomIdea();
        }
        Assert.NotNull(stolen);
        Assert.Contains(stolen, designers.GetComponent<IdeaHolderComponent>().GetAllIdeas());
        Assert.DoesNotContain(stolen, workers.GetComponent<IdeaHolderComponent>().GetAllIdeas());
        // The designer ends empty-handed and seated at its own team's chair.
        Assert.Equal(0, Ideas(designer.transform));
        Assert.True(designers.chairs[0].isWorking);
    }

    [Fact]
    public void DesignerWithNoRoomLeavesTheIdeaOnTheTable()
    {
        var home = Point(0, 0);
        Point(4, 0, home);
        var target = Table(new Vector3(4, 1, 0));
        var designer = Character(new Vector3(), Table(new Vector3(0, 1, 0)));
        // The test treats six carried ideas as a full load, so after 12 s the idea on the target
        // table must still be there.
        for (int i = 0; i < 6; i++)
            designer.GetComponent<IdeaHolderComponent>().CreateIdea(false);
        var idea = target.GetComponent<IdeaHolderComponent>().CreateIdea(false);
        designer.AddComponent<GDesignerController>();
        Run(12);

        Assert.Equal(6, Ideas(designer.transform));
        Assert.Contains(idea, target.GetComponent<IdeaHolderComponent>().GetAllIdeas());
    }

    [Fact]
    public void StoppedDesignerStandsUntilItGetsItsActionsBack()
    {
        var home = Point(0, 0);
        Point(4, 0, home);
        var team = Table(new Vector3(0, 1, 0));
        Table(new Vector3(4, 1, 0));
        var designer = Character(new Vector3(), team);
        var controller = designer.AddComponent<GDesignerController>();
        // After 1.5 s, or 30 frames, the designer has left (0,0) heading along the link; two
        // stopped seconds must leave it exactly where it was.
        Run(1.5f);

        controller.StopActions();
        var stopped = designer.transform.position;
        Assert.True(stopped.x > 0);
        Run(2);
        Assert.Equal(stopped, designer.transform.position);

        controller.GetBackActions();
        Run(1);
        Assert.True(designer.transform.position.x > stopped.x);
    }

    [Fact]
    public void PlayerMovesByTheKeysWithTheCameraOverIt()
    {
        var camera = new GameObject().Create(new Vector3(0, 0, -10)).AddComponent<Camera>();
        var player = Character(new Vector3()).AddPlayerComponent(camera);
        Input.SetAxis("Vertical", 1);
        Run(1);
        // A full second at speed 2 would give 2; the lower bound allows for the motion lost while
        // the first frame starts everything.
        Assert.InRange(player.transform.position.y, 1.85f, 2f);
        Assert.Equal(new Vector3(0, player.transform.position.y, -10), camera.transform.position);

        player.GetComponent<PlayerComponent>().ChangeControl(false);
        // One frame lets the zero direction take effect before the held position is read.
        Engine.Frame(0.05f);
        var held = player.transform.position;
        Run(1);
        // Input is static and survives Engine.Clear, so the axis is reset before any other test
        // runs.
        Input.SetAxis("Vertical", 0);
        Assert.Equal(held, player.transform.position);
    }

    [Fact]
    public void StartPrintsEachSecondOfPlay()
    {
        // Clears the scene the constructor built, so the start program's own managers and nav
        // points are the only ones.
        Engine.Clear();
        var output = new StringWriter();
        Console.SetIn(new StringReader("right\nright\n\n"));
        Console.SetOut(output);
        // Runs the start program in this process; it reads the three lines, right, right and
        // empty, one second each, until input ends.
        Assembly.Load("Start").EntryPoint.Invoke(null, new object[] { new string[0] });

        var players = output.ToString().Split('\n').Where(line => line.Contains(" player ")).ToArray();
        // At speed 2 and 0.02 s a frame each step is 0.04, and the printed x trails the keys by
        // one step: 49 steps in the first second, 50 in the second, and one more after the keys
        // are let go.
        Assert.Equal(new[]
        {
            "1s player (1.96, 4.00, 0.00) camera (1.96, 4.00, -10.00)",
            "2s player (3.96, 4.00, 0.00) camera (3.96, 4.00, -10.00)",
            "3s player (4.00, 4.00, 0.00) camera (4.00, 4.00, -10.00)"
        }, players);
    }
}
