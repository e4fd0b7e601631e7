// The start: does the engine's part. It builds the office scene in code, runs the frames at a
// fixed step and prints what happens after each second of game time. Each line of standard input
// holds keys for one second (left, right, up, down; an empty line holds none).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

const int framesPerSecond = 50;
// A blank placeholder for all art.
var sprite = Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 32);

// Nav points 2 units apart, linked to their neighbours in both directions.
new GameObject("NavMaster").AddComponent<NavMaster>();
var grid = new NavPoint[5, 3];
for (int x = 0; x < 5; x++)
{
    for (int y = 0; y < 3; y++)
    {
        grid[x, y] = new GameObject("NavPoint").Create(new Vector3(x * 2, y * 2, 0)).AddComponent<NavPoint>();
        if (x > 0) Link(grid[x, y], grid[x - 1, y]);
        if (y > 0) Link(grid[x, y], grid[x, y - 1]);
    }
}

var ideaPrefab = new GameObject("Idea");
ideaPrefab.AddComponent<SpriteRenderer>();
ideaPrefab.AddComponent<Idea>();
var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
gameManager.ideaPrefab = ideaPrefab;
gameManager.ideaImages.Add(sprite);

// Each table stands between two nav points, its chairs beside the upper one.
var teams = new List<Teampoint>();
var characters = new List<GameObject>();
foreach (var (team, x) in new[] { ("A", 2), ("B", 6) })
{
    var table = new GameObject(team + " table").Create(new Vector3(x, 3, 0)).AddSimpleRendererComponent(sprite)
                                               .AddComponent<Teampoint>();
    teams.Add(table);
    foreach (var dx in new[] { -0.6f, 0, 0.6f })
    {
        table.chairs.Add(new GameObject(team + " chair").Create(new Vector3(x + dx, 3.5f, 0))
                                                        .AddSimpleRendererComponent(sprite).AddComponent<Chair>());
    }

    AddToTeam(Character(team + " worker 1", new Vector3(x - 2, 0, 0)), table).AddComponent<PersonController>();
    AddToTeam(Character(team + " worker 2", new Vector3(x, 0, 0)), table).AddComponent<PersonController>();
    AddToTeam(Character(team + " designer", new Vector3(x, 2, 0)), table).AddComponent<GDesignerController>();
}

var camera = new GameObject("Camera").Create(new Vector3(0, 4, -10)).AddComponent<Camera>();
var player = Character("Player", new Vector3(0, 4, 0)).AddPlayerComponent(camera);

var second = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    Input.SetAxis("Horizontal", (keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0));
    Input.SetAxis("Vertical", (keys.Contains("up") ? 1 : 0) - (keys.Contains("down") ? 1 : 0));
    for (int frame = 0; frame < framesPerSecond; frame++)
        Engine.Frame(1f / framesPerSecond);

    second++;
    Console.WriteLine($"{second}s player {player.transform.position} camera {camera.transform.position}");
    foreach (var character in characters)
    {
        Console.WriteLine($"  {character.name} {character.transform.position} sits {Sits(character)} " +
                          $"ideas {character.GetComponent<IdeaHolderComponent>().GetAllIdeas().Count}");
    }
    foreach (var table in teams)
    {
        Console.WriteLine($"  {table.gameObject.name}: ideas {table.GetComponent<IdeaHolderComponent>().GetAllIdeas().Count}" +
                          $", chairs worked {table.chairs.Count(chair => chair.isWorking)}");
    }
}

void Link(NavPoint a, NavPoint b)
{
    a.links.Add(b);
    b.links.Add(a);
}

GameObject Character(string name, Vector3 position)
{
    return new GameObject(name).Create(position).AddMovementComponent(2f).AddCharacterRendererComponent(sprite)
                               .AddCharacterComponent();
}

GameObject AddToTeam(GameObject character, Teampoint team)
{
    character.GetComponent<CharacterComponent>().SetTeam(team);
    characters.Add(character);
    return character;
}

// Sitters are snapped onto the chair they work at.
bool Sits(GameObject character)
{
    return teams.SelectMany(team => team.chairs)
                .Any(chair => chair.isWorking &&
                              Vector2.Distance(chair.transform.position, character.transform.position) < 0.01f);
}
