using UnityEngine;

public class PlayerComponent : ControllerComponent
{
	private Camera _camera;

	public static PlayerComponent Create(GameObject go, Camera camera)
	{
		PlayerComponent playerComponent = go.AddComponent<PlayerComponent>();
		playerComponent._camera = camera;
		return playerComponent;
	}

	private void Awake()
	{
		controlledObject = GetComponent<CharacterComponent>();
		movement = GetComponent<MovementComponent>();
		canControl = true;
	}

	private void Start()
	{
		movement.SetMovementSpeedRate(1f);
	}

	protected override void Update()
	{
		// Without control the keys move nothing, so a key held at that moment is let go.
		SetMovementDirection(canControl
			                     ? new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0)
			                     : new Vector3());

		// The camera stays over the player at its own depth.
		var position = transform.position;
		_camera.transform.position = new Vector3(position.x, position.y, _camera.transform.position.z);
	}
}
