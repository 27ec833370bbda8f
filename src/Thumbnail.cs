using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hover panel showing city info; the static methods use the first instance to run Start.
/// </summary>
public class Thumbnail : MonoBehaviour
{
	private static Thumbnail instance; // Global singleton access
	public Text CityName;
	public Text Population;
	public Text Distance;
	public Text Time;
	public Text Resources;

	// Start is called before the first frame update
	void Start()
	{
		// Hidden at start; instance is set even though the object is now inactive.
		gameObject.SetActive(false);
		if (instance == null)
			instance = this;
	}

	/// <summary>
	/// Show thumbnail using the Singleton instance. 
	/// </summary>
	public static void ShowInstancedThumbnail(Vector3 pos, string c, int p, int d, int t, int r)
	{
		// Throws if no Thumbnail has run Start yet, since instance stays null until then.
		instance.transform.position = pos;
		instance.CityName.text = c;
		instance.Population.text = "Population: " + p;
		instance.Distance.text = "Distance: " + d +" miles";
		instance.Time.text = "ETA: " + t + " hours";
		instance.Resources.text = "Resources Needed: " + r;
		instance.gameObject.SetActive(true);
	}

	// Activate the thumbnail overlay
	public void ShowThumbnail(Vector3 pos, string c, int p, int d, int t, int r)
	{
		transform.position = pos;
		CityName.text = c;
		Population.text = "Population: " + p;
		Distance.text = "Distance: " + d + " miles";
		Time.text = "ETA: " + t + " hours";
		Resources.text = "Resources Needed: " + r;
		gameObject.SetActive(true);
	}

	// Deactivate the thumbnail overlay
	public void HideThumbnail()
	{
		gameObject.SetActive(false);
	}

	public static void HideInstancedThumbnail()
	{
		instance.gameObject.SetActive(false);
	}
}
