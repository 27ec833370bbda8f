/*
 * A collectible. When a non-trigger collider under a PlayerMovement touches it, it destroys
 * itself, records its name in the city's removedResources and its own list, adds itself to
 * GameData and shows the new count. On player death, it removes the names it recorded from that
 * city's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcePickUp : MonoBehaviour
{
    public string cityName;
    
    public int value = 5;
    
    private List<string> collected = new List<string>();
    
    private void Start()
    {
        PlayerHealth.OnPlayerDeath += OnDeath;
    }

    private void OnDeath()
    {
        Debug.Log("Resources reset");
        // Reset properties to game start values
        if (!CityData.cities.ContainsKey(cityName)) return;
        foreach(string name in collected)
        {
            CityData.cities[cityName].removedResources.Remove(name);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger) return;
        if (other.GetComponentInParent<PlayerMovement>())
        {
            // Destroy takes effect at the end of the frame, so the lines below still run.
            Destroy(gameObject);
            if (CityData.cities.ContainsKey(cityName))
            {
                CityData.cities[cityName].removedResources.Add(gameObject.name);
            }
            collected.Add(gameObject.name);
            GameData.AddResource(this);
            FloatingTextPool.ShowText(other.transform.root, "Resources: " + GameData.GetResourceCount(), 5);
        }
    }
}
