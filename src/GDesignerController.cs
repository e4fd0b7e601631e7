/*
 * Drives a designer character through a wander cycle run by three countdown timers. Between trips
 * it picks a destination. That is a free chair of its own team when it wants to sit and holds
 * ideas, another team's table when the theft cooldown has run out, and otherwise a random nav
 * point. Arriving at a chair seats it and hands its ideas to the team. When the walk pause after
 * reaching a table ends, it takes a random idea from that team. StopActions freezes the cycle
 * until GetBackActions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GDesignerController : ControllerComponent
{
	/// <summary>
	/// Pauses are in seconds, and each wait adds a random extra. For example, walking waits 4–6 s
	/// and sitting waits 7–14 s.
	/// </summary>
	private static float _walkPause = 4f;
	private static float _sittingPause = 7f;
	private static float _wannaSeatPause = 30f;
	private readonly float _theftCooldown = 2f;
	private float _walkTimer = 1f;
	private float _wannaSeatTimer = 30f;

	private float _theftTimer = 0;
	private Teampoint _theftTarget;
	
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
		_theftTarget = null;
	}

	private void Start()
	{
		movement.SetMovementSpeedRate(1f);
		// Staggers the first urge to sit across designers, between 2 and 30 seconds.
		_wannaSeatTimer = Random.Range(2f, _wannaSeatPause);
	}

	private void Update()
	{
		if (!canControl)
			return;

		// After a long frame the designer may have drifted past its target, so the heading is
		// recomputed.
		if (Time.deltaTime > 0.5f)
			SetMovementToAim();

		if (_path.Count > 0)
		{
			if (_aim)
			{
				// A nav point counts as reached within 0.15 units, and the path then moves on to
				// its next entry.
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
							// it rather than on the chair.
							transform.position = _chair.transform.position;
							_chair.isWorking = true;
							_walkTimer = _sittingPause + Random.Range(0.0f, _sittingPause);
							var teamIdeas = GetComponent<CharacterComponent>().GetTeam().GetComponent<IdeaHolderComponent>();
							var ideaHolderComponent = GetComponent<IdeaHolderComponent>();
							// Each idea the team has room for is handed over and leaves the
							// designer's slots.
							foreach (var idea in ideaHolderComponent.GetAllIdeas())
							{
								if (teamIdeas.AddIdea(idea))
									ideaHolderComponent.RemoveIdea(idea);
							}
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
				_chair.isFree = true;
				_chair.isWorking = false;
				_chair = null;

				_wannaSeatTimer = _wannaSeatPause + Random.Range(0.0f, _wannaSeatPause / 2);
			}

			// The target was set when the trip to that table was chosen, so the theft happens once
			// the walk pause at the table ends.
			if (_theftTarget)
			{
				var idea = _theftTarget.GetRandomIdea();
				if(idea)
				{
					// A designer with no room left puts the idea back on the table.
					if (!controlledObject.StealIdea(idea))
						_theftTarget.GetComponent<IdeaHolderComponent>().AddIdea(idea);
					// Sets a cooldown of 2–4 seconds before another table can be chosen.
					_theftTimer = _theftCooldown+Random.Range(0.0f,_theftCooldown);	
				}
				_theftTarget = null;
			}
			
			NavPoint aim;
			if (_wannaSeatTimer < 0 && GetComponent<IdeaHolderComponent>().GetAllIdeas().Count>0)
			{
				// The assignment inside the condition both stores the chair and tests that one was
				// found.
				if (_chair = GetComponent<CharacterComponent>().GetTeam().GetFreeChair())
				{
					aim = NearestNavPoint(_chair.transform);
					_aimToSeat = true;
				}
				else if (_theftTimer<=0)
				{
					aim = RandomTeamTable(out _theftTarget);
					_aimToSeat = false;
				}
				else
				{
					aim = NavMaster.instance.GetRandomPoint();
					_aimToSeat = false;
				}
			}
			else if (_theftTimer<=0)
			{
				aim = RandomTeamTable(out _theftTarget);
				_aimToSeat = false;
			}
			else
			{
				aim = NavMaster.instance.GetRandomPoint();
				_aimToSeat = false;
			}

			// Every trip starts at the nav point nearest the designer, which becomes the first
			// aim.
			_aim = NearestNavPoint(transform);
			_path = NavMaster.instance.GetPathFromTo(_aim, aim);
			SetMovementToAim();
		}

		// The timers tick on every controlled frame, including while walking or sitting.
		_walkTimer -= Time.deltaTime;
		_wannaSeatTimer -= Time.deltaTime;
		_theftTimer -= Time.deltaTime;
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
		// Yields a unit vector toward the aim, so speed does not depend on distance. For example,
		// an offset of (3,4) gives (0.6,0.8).
		float angle = Mathf.Atan2(_aim.transform.position.y - transform.position.y,
			                          _aim.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
		SetMovementDirection(
			new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0));
	}

	private NavPoint RandomTeamTable(out Teampoint tp)
	{
		var points = FindObjectsOfType<Teampoint>();
		// Excludes the designer's own team. The integer Random.Range excludes its upper bound, so
		// any remaining team can be drawn.
		var pointList = points.Where(t => t != GetComponent<CharacterComponent>().GetTeam()).ToList();
		tp = pointList[Random.Range(0, pointList.Count)];
		return GetNearestToTable(tp);
	}

	private NavPoint GetNearestToTable(Teampoint tp)
	{
		var navPoints = FindObjectsOfType<NavPoint>();
		// Picks a random nav point within 1.4 units of the table's centre.
		var pointList = navPoints.Where(navPoint =>
			                              Vector2.Distance(tp.transform.position, navPoint.transform.position) < 1.4f)
		                       .ToList();
		return pointList[Random.Range(0, pointList.Count)];
	}

	public void StopActions()
	{
		SetMovementDirection(new Vector3(0, 0, 0));
		canControl = false;
		_aim = null;
		// With the path cleared, once control returns the designer goes straight to choosing a new
		// trip, because the walk timer is not reset here.
		_path.Clear();
		_theftTarget = null;
	}

	public void GetBackActions()
	{
		canControl = true;
	}
}
