/*
 * Turns a game object into a character. Create checks that movement and character-render
 * components are already present, then adds physics and an idea holder and wires them in. Each
 * frame, Update switches the render animation between idle and walking from the movement
 * direction. Stolen ideas go to the holder.
 */
using UnityEngine;

public class CharacterComponent : MonoBehaviour
{
    [SerializeField] private CharacterRenderComponent _render;
    [SerializeField] private Teampoint _myTeam;
    private IdeaHolderComponent _ideaHolder;
    private int _animationRatio;

    #region Constructors

    /// <summary>
    /// Logs and returns null when either required component is missing, so movement and rendering
    /// must be added first.
    /// </summary>
    public static CharacterComponent Create(GameObject go)
    {
        if (!go.CheckComponents(typeof(MovementComponent), typeof(CharacterRenderComponent)))
        {
            Debug.LogError("Tried to add Character component without having AliveComponent, " +
                           "MovementComponent and CharacterRenderer. Reject");
            return null;
        }

        var characterComponent = go.AddComponent<CharacterComponent>();
        go.AddComponent<BoxCollider2D>();
        var rb = go.AddComponent<Rigidbody2D>();
        // Zero gravity and frozen rotation keep the top-down body from falling or spinning on
        // collisions.
        rb.gravityScale = 0;
        rb.freezeRotation = true;
        characterComponent._ideaHolder = go.AddComponent<IdeaHolderComponent>();
        characterComponent._render = go.GetComponent<CharacterRenderComponent>();
        return characterComponent;
    }

    #endregion


    protected void Awake()
    {
        // Awake runs inside AddComponent, before Create adds the holder, so Create assigns the
        // field again afterwards.
        _ideaHolder = gameObject.GetComponent<IdeaHolderComponent>();
    }

    protected void Start()
    {
    }

    protected void Update()
    {
        // Speeds under 0.1 count as standing. Passing true restarts the cycle only when the ratio
        // actually changes, because SetAnimRatio ignores repeats.
        _render.SetAnimRatio(GetComponent<MovementComponent>().direction.magnitude < 0.1f ? 0 : 1, true);
    }

    public bool StealIdea(Idea idea)
    {
        return _ideaHolder.AddIdea(idea);
    }

    public void SetTurns(sbyte movementTurn, sbyte eyeTurn)
    {
    }

    public Teampoint GetTeam()
    {
        return _myTeam;
    }

    public void SetTeam(Teampoint team)
    {
        _myTeam = team;
    }
}
