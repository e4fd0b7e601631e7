/*
 * Moves its object each frame along a direction set by controllers, scaled by a speed parameter
 * and the frame time.
 */
using UnityEngine;

public class MovementComponent : MonoBehaviour
{
	public GameParameter speed { get; private set; }
	public Vector3 direction { get; private set; }

	[SerializeField] private float _maxSpeed;

	#region Constructors

	public static MovementComponent Create(GameObject go, float maxSpeed)
	{
		MovementComponent movementComponent = go.AddComponent<MovementComponent>();
		// Awake has already run inside AddComponent with the serialized maximum, so this replaces
		// the speed with the given one.
		movementComponent.speed = new GameParameter(0, maxSpeed, 0);
		return movementComponent;
	}

	private void Awake()
	{
		speed = new GameParameter(0, _maxSpeed, 0);
		direction = new Vector3();
	}

	#endregion

	protected void Update()
	{
		// With a unit direction from the controllers, speed.value is in world units per second.
		transform.position += direction * speed.value * Time.deltaTime;
	}

	public void SetMovementSpeedRate(float rate)
	{
		speed.rate = rate;
	}

	public void SetMovementDirection(Vector3 dir)
	{
		direction = dir;
	}
}
