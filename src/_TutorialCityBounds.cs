using UnityEngine;

public class _TutorialCityBounds : MonoBehaviour {

	public GameObject TutorialPrompt;
	public Collider2D[] cityBounds;
	public int minResources = 2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Polls every frame until the player holds at least minResources, then opens the city
        // exits once.
        if(GameData.playerResource >= minResources)
        {
            TutorialPrompt.SetActive(true);
            foreach (Collider2D col in cityBounds)
            {
                col.isTrigger = true;
            }

            // Removes only this component, so the prompt and bounds stay as set.
            Destroy(this);
        }
    }
}
