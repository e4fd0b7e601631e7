/*
 * Base for behaviours that steer a character. Subclasses fill movement and the control flag in
 * Awake, and ChangeControl toggles steering.
 */
using UnityEngine;

public abstract class ControllerComponent : MonoBehaviour
{
    protected MovementComponent movement;
    protected bool canControl;

    protected virtual CharacterComponent controlledObject { get; set; }

    protected virtual void Update()
    {
    }

    protected void SetMovementDirection(Vector3 direction)
    {
        movement.SetMovementDirection(direction);
    }

    public void ChangeControl(bool b)
    {
        canControl = b;
    }
}
