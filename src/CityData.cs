/*
 * Holds per-city state in a static dictionary keyed by city name. Each constructor registers
 * itself there, and Dictionary.Add throws if the name is already registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityData {

    public static Dictionary<string, CityData> cities = new Dictionary<string, CityData>();

    public string cityName;
    public int population;
    public Vector3 position;
    public List<string> removedResources;

    public CityData(string name, int pop, Vector3 pos)
    {
        cityName = name;
        population = pop;
        position = pos;

        cities.Add(cityName, this);

        removedResources = new List<string>();
    }

    /// <summary>
    /// Scans every CityNode in the scene by name. It returns the first match, or logs an error and
    /// returns null.
    /// </summary>
    public CityNode GetNode()
    {
        CityNode[] nodes = Object.FindObjectsOfType<CityNode>();
        foreach(CityNode node in nodes)
        {
            if (node.cityName == cityName)
                return node;
        }

        Debug.LogError(cityName + " does not have an associated node.");
        return null;
    }
}
