/*
 * On scene start, it destroys every pickup whose GameObject name is listed in this city's
 * removedResources. Collected items stay gone on later visits. An unknown city name logs an error
 * and removes nothing.
 */
using UnityEngine;

public class PersistentResources : MonoBehaviour {

    public string cityName;

	// Use this for initialization
	void Start () {
        if(!CityData.cities.ContainsKey(cityName))
        {
            Debug.LogError(cityName + " does not exist in static library");
            return;
        }

        ResourcePickUp[] resources = FindObjectsOfType<ResourcePickUp>();

        foreach(ResourcePickUp resource in resources)
        {
            if(CityData.cities[cityName].removedResources.Contains(resource.gameObject.name))
            {
                Destroy(resource.gameObject);
            }
        }
	}

}
