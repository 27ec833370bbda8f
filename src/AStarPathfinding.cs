/*
 * Builds a weighted directed graph from the scene's city nodes and runs A* over it to find road
 * routes between cities. GenerateGraph must run first, since FindPath and CalcPath look vertices
 * up in the inherited graph field. FindShortestPath returns a route as a small graph of its edges.
 * FindPath turns that into a queue of cities in travel order, and CalcPath sums its edge weights.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using valnedex;

public class AStarPathfinding : Pathfinding<CityNode>
{
	private CityNode destination;
	/// <summary>
	/// Set by FindPath and read by RenderPathDebug, so drawing needs a found path first.
	/// </summary>
	private Queue<CityNode> path;
	private CityNode current;

	void RenderPathDebug()
	{
		CityNode[] pathArray = path.ToArray();
		for (int i = 1; i < pathArray.Length; i++)
		{
			Debug.DrawLine(pathArray[i - 1].transform.position,
			               pathArray[i].transform.position,
						   Color.green);
		}
	}

	/// <summary>
	/// All vertices are made before any edge, so a neighbour is found wherever it sits in values;
	/// each neighbours entry becomes one directed edge, so a two-way road needs an entry on both
	/// cities.
	/// </summary>
	public override void GenerateGraph(CityNode[] values)
	{
		List<Graph<CityNode>.Vertex> vertexList = new List<Graph<CityNode>.Vertex>(values.Length);
		List<Graph<CityNode>.Edge> edgeList = new List<Graph<CityNode>.Edge>();

		// Add city nodes as vertices to graph
		foreach(CityNode city in values)
		{
			vertexList.Add(new Graph<CityNode>.Vertex(city));
		}

		// Iterate vertices
		foreach(CityNode city in values)
		{
			// Find corresponding vertex in graph
			Graph<CityNode>.Vertex from = FindVertex(city, vertexList);

			// Iterate neighbours to add edges
			foreach(CityNode.Path path in city.neighbours)
			{
				edgeList.Add(new Graph<CityNode>.Edge(from,
													  FindVertex(path.to, vertexList),
													  path.distance));
			}
		}

		graph = new Graph<CityNode>(vertexList.ToArray(), edgeList.ToArray());
	}

	// Finds a corresponding Vertex relative to a value in the vertexList.
	private Graph<CityNode>.Vertex FindVertex(CityNode value, List<Graph<CityNode>.Vertex> list)
	{
		foreach (Graph<CityNode>.Vertex vertex in list)
		{
			if(vertex.value == value)
			{
				return vertex;
			}
		}

		Debug.LogError(value.name + " does not exist as a vertex.");
		return null;
	}

	/// <summary>
	/// The queue holds every city of the route including start, so route A→B→C gives A, B, C; start
	/// equal to destination gives an empty queue, and an unreachable destination gives null.
	/// </summary>
	public override Queue<CityNode> FindPath(CityNode start, CityNode destination)
	{
		this.destination = destination;
		Graph<CityNode>.Vertex startVertex = graph.GetVertex(start);
		Graph<CityNode>.Vertex endVertex = graph.GetVertex(destination);

		Debug.Log("Drawing path from " + startVertex.ToString() + " to " + endVertex.ToString());

		Graph<CityNode> pathGraph = FindShortestPath(graph,  startVertex, endVertex);
		// An unreachable destination has no path.
		if (pathGraph == null)
			return null;

		path = new Queue<CityNode>();

		foreach(Graph<CityNode>.Vertex v in pathGraph.ToArray())
		{
			path.Enqueue(v.value);
		}

		return this.path;
	}

	/// <summary>
	/// Returns the route's total road distance, or 0 when the destination is unreachable or is the
	/// start itself.
	/// </summary>
	public int CalcPath(CityNode start, CityNode destination)
	{
		Graph<CityNode>.Vertex startVertex = graph.GetVertex(start);
		Graph<CityNode>.Vertex endVertex = graph.GetVertex(destination);

		Graph<CityNode> pathGraph = FindShortestPath(graph, startVertex, endVertex);
		if (pathGraph == null)
			return 0;

		return pathGraph.GetTotalWeight();
	}

	/// <summary>
	/// A* search: dist is the cost so far and fScore adds the straight-line distance to the goal;
	/// the search stops when the goal is picked, and prev links each reached vertex back toward
	/// from.
	/// </summary>
	private Graph<CityNode> FindShortestPath(Graph<CityNode> G, Graph<CityNode>.Vertex from, Graph<CityNode>.Vertex to)
	{
		Dictionary<Graph<CityNode>.Vertex, Graph<CityNode>.Vertex> prev
			= new Dictionary<Graph<CityNode>.Vertex, Graph<CityNode>.Vertex>();
		Dictionary<Graph<CityNode>.Vertex, float> dist
			= new Dictionary<Graph<CityNode>.Vertex, float>();
		Dictionary<Graph<CityNode>.Vertex, float> fScore
			= new Dictionary<Graph<CityNode>.Vertex, float>();
		List<Graph<CityNode>.Vertex> finished = new List<Graph<CityNode>.Vertex>();
		List<Graph<CityNode>.Vertex> frontier = new List<Graph<CityNode>.Vertex>();

		// Initialize dictionaries
		foreach (Graph<CityNode>.Vertex v in G.ToArray())
		{
			prev[v] = null;
			dist[v] = float.PositiveInfinity;
			fScore[v] = float.PositiveInfinity;
		}

		// Initialize start values
		frontier.Add(from);
		dist[from] = 0;
		fScore[from] = HeuristicCostEstimate(from, to); // Takes relaxation into account

		// Initialize A* queue
		while (frontier.Count > 0)
		{
			// Get minimum distance
			Graph<CityNode>.Vertex current = minDist(frontier, fScore);

			// Break on destination
			if (current == to)
				break;

			// Move to done vertices
			frontier.Remove(current);
			finished.Add(current);

			// Iterate edges of current vertex
			foreach (Graph<CityNode>.Edge e in G.GetAdjacent(current))
			{
				Graph<CityNode>.Vertex next = e.to;

				// Skip finished vertices
				if (finished.Contains(next))
					continue;

				// Relax Edge
				float alt = dist[current] + e.weight;
				// A newly seen vertex always takes the route through current, while one already on
				// the frontier only takes it when alt is strictly shorter.
				if (!frontier.Contains(next))
				{
					frontier.Add(next);
				}
				else if (alt >= dist[next])
					continue;

				prev[next] = current;
				dist[next] = alt;
				fScore[next] = dist[next] + HeuristicCostEstimate(next, to);
			}
		}

		// Generate Shortest Path Graph
		Graph<CityNode> pathGraph = new Graph<CityNode>();
		Graph<CityNode>.Vertex step = to;
		// prev[to] stays null when the goal was never reached, except when to is from, which
		// yields an empty graph.
		if (prev[to] != null || to == from)
		{
			while (step != null)
			{
				if (prev[step] != null)
				{
					Graph<CityNode>.Edge path = graph.GetEdge(prev[step], step);
					// Edges are collected from destination back to start, so each earlier road
					// goes in front to keep the vertices in travel order.
					pathGraph = new Graph<CityNode>(path) + pathGraph;
				}

				step = prev[step];
			}

			return pathGraph;
		}

		Debug.Log("Failed to generate path.");
		return null;
	}

	private float HeuristicCostEstimate(Graph<CityNode>.Vertex from, Graph<CityNode>.Vertex to)
	{
		Vector3 start = from.value.transform.position;
		Vector3 goal = to.value.transform.position;
		return (start - goal).magnitude;
	}

	/// <summary>
	/// Picks the frontier vertex with the lowest score and skips infinite scores; on a tie the
	/// earlier vertex in the list wins because the test is strict, and null comes back when no
	/// score is finite.
	/// </summary>
	private static Graph<CityNode>.Vertex minDist(List<Graph<CityNode>.Vertex> list, Dictionary<Graph<CityNode>.Vertex, float> dist)
	{
		Graph<CityNode>.Vertex v = null;
		float min = float.PositiveInfinity;

		foreach (Graph<CityNode>.Vertex n in list)
		{
			float tdist = dist[n];
			if (tdist == float.PositiveInfinity)
				continue;

			if (tdist < min || v == null)
			{
				v = n;
				min = tdist;
			}
		}

		return v;
	}

	public string printGraph()
	{
		return graph.ToString();
	}
}
