/*
 * A clickable city on the travel map. It creates its city data on wake unless an entry already
 * exists under its name, and lists its roads for pathfinding. On hover it shows predicted
 * distance, time and resources. On click it asks the player to travel to it, unless it is still in
 * its opening sleep or the player is short of resources.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class CityNode : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	[Header("Node Data")]
	public string sceneLoad;
	[Serializable] 
	public struct Path
	{
		public CityNode to;
		/// <summary>
		/// Road length to the neighbour, which becomes the edge weight in the pathfinding graph.
		/// </summary>
		public int distance;
	}

	[Header("City Data")]
	public string cityName;
	public int population;
	private CityData cityData;


	[Header("UI Reference")]
	public Thumbnail preview;
	[Header("Graph Data")]
	public Path[] neighbours;

	// Soft coded values to improve gameplay
	public float sleepTime = 1.0f;
	public bool startSleep = true;
	private bool isSleep = true;

	void Awake()
	{
		if (CityData.cities.ContainsKey(cityName))
			return;

		cityData = new CityData(cityName, population, this.transform.position);
	}

	// Start is called before the first frame update
	void Start()
	{
		// Clicks are ignored until EndSleep runs sleepTime seconds later; hovering still works
		// meanwhile.
		isSleep = startSleep;
		Invoke("EndSleep", sleepTime);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void LoadScene()
	{
		if (string.IsNullOrEmpty(this.sceneLoad))
		{
			Debug.Log("CityNode reached has no scene attached.");
			return;
		}

		SceneManager.LoadScene(this.sceneLoad);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (isSleep)
			return;

		// Blocks travel when predicted depletion exceeds the player's stock, but only while
		// requireResources is set.
		if (PlayerTravel.instance.PredictResourcesDepleted(this) > GameData.playerResource && PlayerTravel.instance.requireResources)
			return;

		PlayerTravel.instance.SetTarget(this);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		Vector3 pos = transform.position;
		int dist = PlayerTravel.instance.PredictDistance(this);
		int time = PlayerTravel.instance.PredictTimeTravelled(this);
		int resources = PlayerTravel.instance.PredictResourcesDepleted(this);
		preview.ShowThumbnail(pos, cityName, population, dist, time, resources);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		preview.HideThumbnail();
	}

	void EndSleep()
	{
		isSleep = false;
	}
}
