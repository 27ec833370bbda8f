using System;
using System.Collections.Generic;
using UnityEngine;

namespace valnedex
{
	/// <summary>
	/// Base for pathfinders over values of T; subclasses build graph in GenerateGraph before
	/// FindPath.
	/// </summary>
	public abstract class Pathfinding<T>
	{
		public Action OnDestinationReached;
		protected Graph<T> graph;
		public abstract void GenerateGraph(T[] values);
		public abstract Queue<T> FindPath(T start, T destination);
	}

	// A generic directed graph representation
	public class Graph<T>
	{
		// Graph data structure
		private Vertex[] V;
		private Edge[] E;

		public Graph()
		{
			V = new Vertex[0];
			E = new Edge[0];
		}

		/// <summary>
		/// Complete directed graph of v blank vertices: n(n-1) edges, e.g. 4 vertices give C(4,2)*2
		/// = 12.
		/// </summary>
		public Graph(int v)
		{
			V = new Vertex[v];
			E = new Edge[v * (v - 1)];

			for (int i = 0; i < V.Length; i++)
				V[i] = new Vertex();

			int edge = 0;
			// Generate an edge for every vertex pair
			for (int v1 = 0; v1 < V.Length; v1++)
			{
				for (int v2 = 0; v2 < V.Length; v2++)
				{
					if (v1 == v2)
						continue;

					E[edge++] = new Edge(V[v1], V[v2]);
				}
			}
		}

		public Graph(Vertex v)
		{
			if(v == null)
			{
				V = new Vertex[0];
				E = new Edge[0];
				return;
			}

			V = new Vertex[1];
			V[0] = v;
			E = new Edge[0];
		}

		/// <summary>
		/// Single-edge graph holding both endpoints, used to build paths piece by piece.
		/// </summary>
		public Graph(Edge e)
		{
			if(e == null)
			{
				V = new Vertex[0];
				E = new Edge[0];
				return;
			}

			V = new Vertex[2];
			E = new Edge[1];
			E[0] = e;
			V[0] = e.from;
			V[1] = e.to;
		}

		public Graph(Vertex[] V, Edge[] E)
		{
			// Keeps the passed arrays as they are, so changes by the caller show in the graph.
			this.V = V;
			this.E = E;
		}

		public Vertex GetVertex(T value)
		{
			foreach(Vertex v in V)
			{
				// Compares stored values, so a vertex holding a null value throws here.
				if(v.value.Equals(value))
				{
					return v;
				}
			}

			return null;
		}

		public Edge GetEdge(Vertex from, Vertex to)
		{
			foreach(Edge e in E)
			{
				// Uses Vertex ==, so endpoints match by value, not by reference.
				if (e.from == from && e.to == to)
					return e;
			}

			return null;
		}

		// Returns an array of all graph vertices.
		public Vertex[] ToArray()
		{
			// Returns the internal array, not a copy.
			return V;
		}

		// Get an array of adjacent vertex neighbours
		public Edge[] GetAdjacent(Vertex v)
		{
			// Counts first to size the array exactly, scanning the edges twice.
			Edge[] adj = new Edge[GetDegree(v)];
			int i = 0;

			foreach (Edge e in E)
			{
				if (e.from == v)
					adj[i++] = e;
			}

			return adj;
		}

		// Returns the degree (outgoing edges) 
		// of a vertex.
		public int GetDegree(Vertex v)
		{
			int deg = 0;
			foreach (Edge e in E)
			{
				if (e.from == v)
					deg++;
			}

			return deg;
		}

		// Returns the total degree of the graph.
		public int GetTotalDegree()
		{
			// Each edge adds one to an in-degree and one to an out-degree.
			return 2 * E.Length;
		}

		public int GetTotalWeight()
		{
			int w = 0;
			foreach (Edge e in E)
				w += e.weight;

			return w;
		}

		// Returns a string with the graph connections.
		public override string ToString()
		{
			string graph = string.Empty;

			foreach(Vertex v in V)
			{
				graph += v.ToString() + ": ";
				foreach (Edge a in GetAdjacent(v))
					graph += a.ToString() + ", ";

				graph += "\n";
			}

			return graph;
		}

		#region Graph Vertex and Edge Classes
		// Defines a graph vertex with a generic value.
		// Two vertices are considered equal if and only 
		// their values are equal; a blank one equals only itself.
		public class Vertex
		{
			public T value;
			// Set on a vertex made without a value, which then equals only itself.
			private bool blank;

			public Vertex()
			{
				blank = true;
			}

			public Vertex(T value)
			{
				this.value = value;
			}

			public override string ToString()
			{
				return "V:" + value.ToString();
			}

			// Two vertices are equal if and only if their
			// values are equal, or they are one blank vertex
			public static bool operator ==(Vertex v1, Vertex v2)
			{
				// If the first is null, equal only if both are null.
				if (System.Object.ReferenceEquals(v1, null))
				{
					return System.Object.ReferenceEquals(v2, null);
				}

				// If only the second is null, return false.
				if (System.Object.ReferenceEquals(v2, null))
				{
					return false;
				}

				if (v1.blank || v2.blank)
					return System.Object.ReferenceEquals(v1, v2);

				// Throws if v1.value is null.
				return v1.value.Equals(v2.value);
			}

			public static bool operator !=(Vertex v1, Vertex v2)
			{
				// If the first is null, unequal unless both are null.
				if (System.Object.ReferenceEquals(v1, null))
				{
					return !System.Object.ReferenceEquals(v2, null);
				}

				// If only the second is null, return true.
				if (System.Object.ReferenceEquals(v2, null))
				{
					return true;
				}

				if (v1.blank || v2.blank)
					return !System.Object.ReferenceEquals(v1, v2);

				return !v1.value.Equals(v2.value);
			}
		};

		// Defines a graph edge connecting two vertices.
		// Two edges are considered equal if and only if their 
		// connected vertices are equal.
		public class Edge
		{
			public Vertex from, to;

			public int weight;

			public Edge()
			{
				from = null;
				to = null;
				weight = 0;
			}

			public Edge(Vertex from, Vertex to)
			{
				this.from = from;
				this.to = to;
				weight = 0;
			}

			public Edge(Vertex from, Vertex to, int weight)
			{
				this.from = from;
				this.to = to;
				this.weight = weight;
			}

			public static bool operator ==(Edge e1, Edge e2)
			{
				// If the first is null, equal only if both are null.
				if (System.Object.ReferenceEquals(e1, null))
				{
					return System.Object.ReferenceEquals(e2, null);
				}

				// If only the second is null, return false.
				if (System.Object.ReferenceEquals(e2, null))
				{
					return false;
				}

				// Weight is ignored, so parallel edges between the same vertices count as equal.
				return e1.from == e2.from && e1.to == e2.to;
			}

			public static bool operator !=(Edge e1, Edge e2)
			{
				// If the first is null, unequal unless both are null.
				if (System.Object.ReferenceEquals(e1, null))
				{
					return !System.Object.ReferenceEquals(e2, null);
				}

				// If only the second is null, return true.
				if (System.Object.ReferenceEquals(e2, null))
				{
					return true;
				}

				return e1.from != e2.from || e1.to != e2.to;
			}

			public override string ToString()
			{
				return "(" + from.ToString() + " -> " + to.ToString() + ")" +
					"[" + weight + "]";
			}
		};
		#endregion

		#region Graph Factory Static Methods
		// Calculates the n!
		public static int Factorial(int n)
		{
			if (n <= 1)
				return 1;
			else
				return n * Factorial(n - 1);
		}

		// Calculates the n C k
		public static int Combination(int n, int k)
		{
			return Factorial(n) / (Factorial(n - k) * Factorial(k));
		}
		#endregion

		#region Graph Functions
		/// <summary>
		/// Union of two graphs; duplicates are found with Vertex and Edge equality and g1 keeps its
		/// order.
		/// </summary>
		public static Graph<T> operator +(Graph<T> g1, Graph<T> g2)
		{
			var vertexList = new List<Vertex>();
			var edgeList = new List<Edge>();

			vertexList.AddRange(g1.V);
			edgeList.AddRange(g1.E);

			foreach(Vertex v in g2.V)
			{
				// Matched with the == operator, by value, not by List.Contains' reference equality.
				if (vertexList.Exists(x => x == v))
					continue;

				vertexList.Add(v);
			}

			foreach(Edge e in g2.E)
			{
				if (edgeList.Exists(x => x == e))
					continue;

				edgeList.Add(e);
			}

			return new Graph<T>(vertexList.ToArray(), edgeList.ToArray());
		}
		#endregion
	}
}
