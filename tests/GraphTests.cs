/*
 * Checks Graph and the generic Graph<string>, aliased as V: complete graphs built from a vertex
 * count, the + union, and degree, weight, adjacency and lookup by value.
 */
using Xunit;
using V = valnedex.Graph<string>;

public class GraphTests
{
    [Fact]
    public void ACompleteGraphJoinsEveryOrderedPairAndUnionKeepsSharedPartsOnce()
    {
        // Four vertices give 12 ordered edges of weight 0, and a total degree of 24, twice the
        // edge count.
        Graph g = new Graph(4);
        Assert.StartsWith("v0: e1(v0, v1)[0], e2(v0, v2)[0], e3(v0, v3)[0], \nv1: ", g.ToString());
        Assert.Equal(24, g.GetTotalDegree());

        Graph.Vertex a = new Graph.Vertex("a"), b = new Graph.Vertex("b"), c = new Graph.Vertex("c");
        Graph.Edge ab = new Graph.Edge(a, b, 3), bc = new Graph.Edge(b, c, 4);
        // The repeated ab is kept once, so the total weight is 3 + 4 = 7. A vertex's degree counts
        // only its outgoing edges, which gives a 1 and c 0.
        Graph union = new Graph(ab) + new Graph(bc) + new Graph(ab);
        Assert.Equal(7, union.GetTotalWeight());
        Assert.Equal(new[] { bc }, union.GetAdjacent(b));
        Assert.Equal((1, 0), (union.GetDegree(a), union.GetDegree(c)));
        Assert.Equal("a: a -> b(a, b)[3], \nb: b -> c(b, c)[4], \nc: \n", union.ToString());
    }

    [Fact]
    public void AGenericGraphFindsVerticesAndEdgesByValue()
    {
        V.Vertex a = new V.Vertex("a"), b = new V.Vertex("b");
        V.Edge ab = new V.Edge(a, b, 5);
        V g = new V(ab) + new V(new V.Vertex("c")) + new V(b);

        Assert.Same(b, g.GetVertex("b"));
        Assert.Null(g.GetVertex("d"));
        // Lookup goes by value, so fresh vertices named a and b find ab, while the reversed pair
        // finds nothing.
        Assert.Same(ab, g.GetEdge(new V.Vertex("a"), new V.Vertex("b")));
        Assert.Null(g.GetEdge(b, a));
        Assert.Equal(3, g.ToArray().Length);
        Assert.Equal(2, g.GetTotalDegree());
        V complete = new V(13);
        Assert.Equal(156, complete.GetTotalDegree() / 2);
        Assert.Equal(12, complete.GetAdjacent(complete.ToArray()[0]).Length);
    }
}
