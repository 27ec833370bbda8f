using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the player along the path and advances game time while moving; instance is set in Awake so
/// CityNode handlers can reach it.
/// </summary>
public class PlayerTravel : MonoBehaviour
{
	// Members
	private float timeToReachTarget;
	private float timeElapsed;
	private Vector3 startPosition;

	// A-Star Stuff
	private CityNode destination;
	private CityNode target;
	private Queue<CityNode> path;
	private AStarPathfinding pathfinder;
	
	// Soft coded variables for fastest gameplay experience
	private float seconds; // Elapsed seconds
	private float hours; // Elapsed in-game hours

	[Header("Travel Parameters")]
	public int depletePerDay = 1;
	public int milePerUnit = 10;
	public int hoursPerSec = 1;

	[Header("Travel Properties")]
	public float travelSpeed = 5.0f;

	[Header("Debug Properties")]
	public bool requireResources = true;

	// Singleton Instance
	public static PlayerTravel instance { get; protected set; }

	// Automatically loads position
	CityNode position
	{
		get
		{
			// Throws if GameData.playerPos is not a key in CityData.cities.
			return CityData.cities[GameData.playerPos].GetNode();
		}
	}

	void Awake()
	{
		// Finds player current position
		if (!string.IsNullOrEmpty(GameData.playerPos))
		{
			transform.position = CityData.cities[GameData.playerPos].position;
		}


		// Instantiate Singleton Instance
		instance = this;
	}

	// Start is called before the first frame update
	void Start()
	{
		Cursor.visible = true;
		GameData.ConfirmResources();

		pathfinder = new AStarPathfinding();
		pathfinder.GenerateGraph(FindObjectsOfType<CityNode>());
	}

	void Update()
	{
		// Only move if there is a destination
		if (target == null)
			return;

		// Determine where the target should be
		Vector3 tpos = target.transform.position;
		Vector3 distance = tpos - transform.position;

		// Move towards the target
		timeElapsed += Time.deltaTime / timeToReachTarget;
		// Lerp runs from where the current road began to its end.
		transform.position = Vector3.Lerp(startPosition, tpos, timeElapsed);
		

		GameData.ProcessTime(hoursPerSec * Time.deltaTime);

		// Increment stopwatch
		hours += hoursPerSec * Time.deltaTime;
		seconds += Time.deltaTime;

		// Increment new target upon arrival
		if (distance.magnitude <= 10.0f)
		{
		    if(target == destination)
                destination.LoadScene();

			if (path.Count > 0)
			{
				// The next road starts here and takes its own miles / travelSpeed hours.
				startPosition = transform.position;
				timeElapsed = 0;
				timeToReachTarget = (float)(int)(pathfinder.CalcPath(target, path.Peek()) / travelSpeed) / hoursPerSec;
				target = path.Dequeue();
			}
			else
				target = null;
		}
	}

	public void NextDay()
	{
		int hoursLeft = 24 - GameData.hoursElapsed;
		Debug.Log("24 - " + GameData.hoursElapsed + " = " + hoursLeft);
		// Schedules one hour every half second until the day ends, e.g. at hour 20 four calls at
		// 0.5 to 2.0 seconds.
		for (int i = 1; i <= hoursLeft; i++)
		{
			Invoke("NextHour", i / 2.0f);
			Debug.Log("Invoke Next Hour in " + (i / 2.0f) + " seconds.");
		}
	}

	void NextHour()
	{
		GameData.ProcessTime(1);
	}

	public int PredictDistance(CityNode target)
	{
		return pathfinder.CalcPath(position, target);
	}

	public int PredictTimeTravelled(CityNode target)
	{
		return (int)(PredictDistance(target) / travelSpeed);
	}

	public int PredictResourcesDepleted(CityNode target)
	{
		int hours = PredictTimeTravelled(target) + GameData.hoursElapsed;
		// Integer division counts only full days, e.g. 30 hours plus 20 elapsed gives 50/24 = 2
		// days, times depletePerDay.
		return depletePerDay * (hours / 24);
	}

	public void SetTarget(CityNode t)
	{
		Debug.Log("Player will travel from " + position.cityName + " to " + t.cityName);
		Queue<CityNode> found = pathfinder.FindPath(position, t);
		// A city that no road reaches is not travelled to.
		if (found == null)
			return;
		path = found;

		if(path.Count == 0)
		{
			target = t; // Target is next stop
		} else
		{
			target = path.Dequeue();
		}

		startPosition = transform.position;
		destination = t;
		// Converts in-game hours to real seconds, e.g. 10 hours at 1 hour per second gives 10
		// seconds.
		timeToReachTarget = (float)PredictTimeTravelled(t) / hoursPerSec;
		Debug.Log(PredictDistance(t) + " miles travalled in " +
			PredictTimeTravelled(t) + " hours (" + timeToReachTarget + " seconds)");
		timeElapsed = 0;
		seconds = 0;
		hours = 0;

		// Position is committed at departure, so later predictions measure from the destination.
		GameData.playerPos = t.cityName;
	}
}
