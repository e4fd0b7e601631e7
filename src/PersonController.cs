/*
 * Drives an ordinary character through the designer's wander cycle, without ideas or theft. It
 * follows a nav path, sits on a free chair of its own team once the sitting timer has run out, and
 * otherwise walks to random nav points. Timers count down every controlled frame and decide when
 * the next trip starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersonController : ControllerComponent
{
	/// <summary>
	/// Walking waits 3–4.5 s, sitting lasts 25–50 s, and the urge to sit returns after 15–22.5 s.
	/// </summary>
	private static float _walkPause = 3f;
	private static float _sittingPause = 25f;
	private static float _wannaSeatPause = 15f;
	private float _walkTimer = 1f;
	private float _wannaSeatTimer = 2f;

	private NavPoint _aim;
	private List<NavPoint> _path;
	private Chair _chair;
	private bool _aimToSeat;

	private void Awake()
	{
		controlledObject = GetComponent<CharacterComponent>();
		movement = GetComponent<MovementComponent>();
		canControl = true;
		_path = new List<NavPoint>();
	}

	private void Start()
	{
		movement.SetMovementSpeedRate(1f);
		// The integer overload excludes 12, so the first urge comes after a whole 2 to 11 seconds.
		_wannaSeatTimer = Random.Range(2, 12);
	}

	private void Update()
	{
		if (!canControl)
			return;

		// After a long frame the character may have drifted past its target, so the heading is
		// recomputed.
		if (Time.deltaTime > 0.5f)
			SetMovementToAim();

		if (_path.Count > 0)
		{
			if (_aim)
			{
				if (Vector2.Distance(_aim.transform.position, transform.position) < 0.15f)
				{
					_path.Remove(_aim);

					if (_path.Count == 0)
					{
						SetMovementDirection(new Vector3(0, 0, 0));
						_aim = null;

						_walkTimer = _walkPause + Random.Range(0.0f, _walkPause / 2);

						if (_aimToSeat)
						{
							// Snaps onto the chair, since the path ends at the nav point nearest
							// it.
							transform.position = _chair.transform.position;
							_chair.isWorking = true;
							_walkTimer = _sittingPause + Random.Range(0.0f, _sittingPause);
						}
					}
					else
					{
						_aim = _path[0];
						SetMovementToAim();
					}
				}
			}
			else
			{
				_aim = _path[0];
				Debug.LogError("NO AIM WHILE PATH COUNT IS ABOVE ZERO");
			}
		}
		else if (_walkTimer < 0)
		{
			if (_chair)
			{
				// Leaving a chair frees it and restarts the sitting timer.
				_chair.isFree = true;
				_chair.isWorking = false;
				_chair = null;

				_wannaSeatTimer = _wannaSeatPause + Random.Range(0.0f, _wannaSeatPause / 2);
			}

			NavPoint aim;
			if (_wannaSeatTimer < 0)
			{
				// The assignment stores the chair and tests that one was found.
				if (_chair = GetComponent<CharacterComponent>().GetTeam().GetFreeChair())
				{
					aim = NearestNavPoint(_chair.transform);
					_aimToSeat = true;
				}
				else
				{
					aim = NavMaster.instance.GetRandomPoint();
					_aimToSeat = false;
				}
			}
			else
			{
				aim = NavMaster.instance.GetRandomPoint();
				_aimToSeat = false;
			}

			// Every trip starts at the nav point nearest the character.
			_aim = NearestNavPoint(transform);
			_path = NavMaster.instance.GetPathFromTo(_aim, aim);
			SetMovementToAim();
		}

		_walkTimer -= Time.deltaTime;
		_wannaSeatTimer -= Time.deltaTime;
	}

	private NavPoint NearestNavPoint(Transform from)
	{
		// Scans every nav point in the scene. Ties keep the earlier point, and at least one point
		// must exist.
		var points = FindObjectsOfType<NavPoint>();
		var aim = points[0];
		float distance = Vector2.Distance(from.position, aim.transform.position);

		for (int i = 1; i < points.Length; i++)
		{
			var point = points[i];
			var dist = Vector2.Distance(from.position, point.transform.position);

			if (dist < distance)
			{
				distance = dist;
				aim = point;
			}
		}

		return aim;
	}

	private void SetMovementToAim()
	{
		// Produces a unit vector toward the aim. For example, an offset of (3,4) gives (0.6,0.8).
		float angle = Mathf.Atan2(_aim.transform.position.y - transform.position.y,
		                          _aim.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
		SetMovementDirection(
			new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0));
	}
}
