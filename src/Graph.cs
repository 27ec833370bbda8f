using System.Collections.Generic;
using System.Linq;

public class Graph {
	Vertex[] V;
	Edge[] E;

	public Graph() {
		V = new Vertex[0];
		E = new Edge[0];
	}

	public Graph(int v) {
		// create an arbitrary number of vertices
		V = new Vertex[v];
		// Every ordered pair of distinct vertices gets an edge, so v vertices need C(v,2)*2; for 4
		// that is 6*2 = 12.
		E = new Edge[v * (v - 1)];

		// initialize all vertices
		for (int i = 0; i < V.Length; i++) {
			V[i] = new Vertex("v" + i);
		}

		int index = 0;

		// connect all vertices
		for (int i = 0; i < V.Length; i++) {
			for (int j = 0; j < V.Length; j++) {
				if (i == j)
					continue;
				
				// Names come from the index sum, so different pairs can share a name, e.g. (0,3)
				// and (1,2) both give "e3".
				E[index++] = new Edge("e" + (i + j), V[i], V[j]);
			}
		}
	}

	// creates a graph from a single vertex
	public Graph(Vertex v) {
		// in case no vertex is provided
		if (v == null) {
			V = new Vertex[0];
			E = new Edge[0];
			return;
		}

		// if a vertex is given
		V = new Vertex[1];
		V[0] = v;

		// since there is no edges
		E = new Edge[0];
	}

	// creates a graph from an edge
	public Graph(Edge e) {
		if (e == null) {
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

	// creates a graph from arrays of vertices and edges
	public Graph(Vertex[] V, Edge[] E) {
		this.V = V;
		this.E = E;
	}

	/* HELPER FUNCTIONS */

	// returns all children of a vertex
	public Edge[] GetAdjacent(Vertex v) {
		// Sizes the array by out-degree, which counts the same edges the loop below collects.
		Edge[] adj = new Edge[GetDegree(v)];

		int index = 0;
		// iterate over all edges
		foreach (Edge e in E) {
			if (e.from == v) {
				// set all edges containing a reference to v into array
				adj [index++] = e;
			}
		}

		return adj;
	}

	// returns the number of vertices connected to a vertex
	public int GetDegree(Vertex v) {
		int count = 0;

		foreach (Edge e in E) {
			if (e.from == v) {
				count++;
			}
		}

		return count;
	}

	// returns the sum of the degrees of all vertices in a graph
	public int GetTotalDegree () {
		// Each edge adds one to the degree of both its ends.
		return E.Length * 2;
	}

	// returns the sum of all weights in the graph
	public int GetTotalWeight() {
		int weight = 0;

		foreach (Edge e in E) {
			weight += e.weight;
		}

		return weight;
	}

	// Override ToString()
	public override string ToString () {
		string str = string.Empty;

		foreach (Vertex v in V) {
			str += (v.ToString() + ": ");

			foreach (Edge e in GetAdjacent(v)) {
				str += (e.ToString() + ", ");
			}

			str += "\n";
		}

		return str;
	}

	// override + operator to combine multiple graphs
	public static Graph operator +(Graph g1, Graph g2) {
		List<Vertex> V = new List<Vertex> ();
		List<Edge> E = new List<Edge> ();

		// initialize with reference to first graph
		V.AddRange (g1.V);
		E.AddRange (g1.E);

		// iterate and combine with second graph
		foreach (Vertex v in g2.V) {
			// vertices merge by the name-based == operator, not by Contains' reference equality
			if (!V.Exists (x => x == v))
				V.Add (v);
		}

		foreach (Edge e in g2.E) {
			if (!E.Exists (x => x == e))
				E.Add (e);
		}

		return new Graph (V.ToArray(), E.ToArray());
	}

	/* NESTED CLASSES */

	// class to represent a node on a graph
	public class Vertex {
		public string name;

		public Vertex()
		{
			name = "v";
		}

		public Vertex(string name) {
			this.name = name;
		}

		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Vertices compare equal by name, so separate instances with the same name count as the
		/// same vertex.
		/// </summary>
		public static bool operator ==(Vertex v1, Vertex v2) {
			if (ReferenceEquals(v1, null) == true) {
				return ReferenceEquals(v2, null);
			}
			if (ReferenceEquals(v2, null) == true) {
				return false;
			}

			return v1.name == v2.name;
		}

		public static bool operator !=(Vertex v1, Vertex v2) {
			if (ReferenceEquals(v1, null) == true) {
				return !ReferenceEquals(v2, null);
			}
			if (ReferenceEquals(v2, null) == true) {
				return true;
			}

			return v1.name != v2.name;
		}
	}

	// class to represent an edge on a graph
	public class Edge {
		public string name;
		public Vertex from;
		public Vertex to;
		public int weight;

		public Edge() {
			this.name = null;
			this.from = null;
			this.to = null;
			this.weight = 0;
		}

		public Edge(Vertex from, Vertex to) {
			this.name = from.name + " -> " + to.name;
			this.from = from;
			this.to = to;
			this.weight = 0;
		}

		public Edge(Vertex from, Vertex to, int weight) {
			this.name = from.name + " -> " + to.name;
			this.from = from;
			this.to = to;
			this.weight = weight;
		}

		public Edge(string name, Vertex from, Vertex to) {
			this.name = name;
			this.from = from;
			this.to = to;
			this.weight = 0;
		}

		public Edge(string name, Vertex from, Vertex to, int weight) {
			this.name = name;
			this.from = from;
			this.to = to;
			this.weight = weight;
		}

		public static bool operator ==(Edge e1, Edge e2) {
			if (ReferenceEquals(e1, null) == true) {
				return ReferenceEquals(e2, null);
			}
			if (ReferenceEquals(e2, null) == true) {
				return false;
			}

			// Edges compare by endpoints only; name and weight are ignored.
			return (e1.from == e2.from) && (e1.to == e2.to);
		}

		public static bool operator !=(Edge e1, Edge e2) {
			if (ReferenceEquals(e1, null) == true) {
				return !ReferenceEquals(e2, null);
			}
			if (ReferenceEquals(e2, null) == true) {
				return true;
			}

			return (e1.from != e2.from) || (e1.to != e2.to);
		}

		public override string ToString () {
			return name + "(" + from.name + ", " + to.name + ")[" + weight + "]";
		}
	}

	/* FUNCTIONS TO AID IN CALCULATION */
	public static int Factorial(int n) {
		// The result is an int and overflows past 12!, so Combination holds only for small n.
		if (n <= 1)
			return 1;

		return n * Factorial (n - 1);
	}

	public static int Combination(int n, int k) {
		// With k greater than n, n-k is negative and its factorial is 1.
		return Factorial (n) / (Factorial (n - k) * Factorial (k));
	}
}
