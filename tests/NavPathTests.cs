/*
 * Builds a 3 x 3 mesh of quads with Grid and checks the point arrays NavPathQuery.Pa returns on
 * it, before and after Ro and Co, for points on and off the mesh and after a throwing call. It
 * also checks Dispose against the private memlist table and the distance, text and float forms of
 * Point3D.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class NavPathTests
{
    /// <summary>A 3 x 3 grid of 10 x 10 quads at height 0; quad 4 is the middle one.</summary>
    static NavPathQuery Grid()
    {
        // Vertex i sits at x = i % 4 * 10, z = i / 4 * 10, giving a 4 x 4 lattice of 16 vertices.
        var vertices = Enumerable.Range(0, 16).Select(i => new Point3D(i % 4 * 10, 0, i / 4 * 10)).ToArray();
        // Quad q starts at v = q / 3 * 4 + q % 3; for q = 4, v = 5 and corners 5, 6, 10, 9 span x
        // and z from 10 to 20.
        var quads = Enumerable.Range(0, 9).Select(q => q / 3 * 4 + q % 3).Select(v => new IndexQuad(v, v + 1, v + 5, v + 4)).ToArray();
        return new NavPathQuery(vertices, quads);
    }

    static string Text(Point3D[] path)
    {
        return string.Join(" ", path.Select(p => p.ToString()));
    }

    /// <summary>
    /// Start lies in quad 3 and End in quad 5, on either side of quad 4.
    /// </summary>
    static readonly Point3D Start = new Point3D(5, 0, 15), End = new Point3D(25, 0, 15);

    [Fact]
    public void PathGoesFromStartToEndThroughTheSharedEdges()
    {
        using (var query = Grid())
        {
            Assert.Equal("005.00|000.00|015.00 010.00|000.00|015.00 020.00|000.00|015.00 025.00|000.00|015.00", Text(query.Pa(Start, End)));
            // Corner to corner crosses five quads: six points, as x, y, z triples.
            Assert.Equal(18, query.Pa(new[] { 5f, 0, 5 }, new[] { 25f, 0, 25 }).Length);
            // Both points lie in quad 0; a y of 1 still gives a result, while the y of 9 in
            // PointOffTheMeshGivesNoPath gives none.
            Assert.Equal(2, query.Pa(new Point3D(1, 1, 1), new Point3D(9, 0, 9)).Length);
            // A query that throws leaves the shared lock free for the other threads.
            Assert.Throws<System.NullReferenceException>(() => query.Pa(null, End));
            // Wait returns false after five seconds, so a stuck call fails the assert instead of
            // hanging the run.
            Assert.True(Task.Run(() => query.Pa(Start, End)).Wait(5000));
        }
    }

    [Fact]
    public void RemovedQuadIsAvoidedUntilCoPutsItBack()
    {
        using (var query = Grid())
        {
            query.Ro(4);
            var around = query.Pa(Start, End);
            Assert.Equal(6, around.Length);
            Assert.DoesNotContain(around, p => p.x > 10 && p.x < 20 && p.z > 10 && p.z < 20);
            // A start inside the removed quad gives an empty result.
            Assert.Empty(query.Pa(new Point3D(15, 0, 15), End));

            query.Co();
            Assert.Equal(4, query.Pa(Start, End).Length);
        }
    }

    [Fact]
    public void PointOffTheMeshGivesNoPath()
    {
        using (var query = Grid())
        {
            Assert.Empty(query.Pa(new Point3D(35, 0, 15), End));
            Assert.Empty(query.Pa(Start, new Point3D(25, 9, 15)));
        }
    }

    [Fact]
    public void DisposeFreesTheTrackedBlocksOnceAndTwiceIsHarmless()
    {
        var query = Grid();
        var memlist = Ui.Get<Dictionary<System.Guid, HashSet<long>>>(query, "memlist");
        // Two entries are expected under the query's guid.
        Assert.Equal(2, memlist[query.guid].Count);
        query.Dispose();
        Assert.True(query.dead);
        Assert.False(memlist.ContainsKey(query.guid));
        query.Dispose();
        using (var other = Grid())
        {
            Assert.Equal(4, other.Pa(Start, End).Length);
        }
    }

    [Fact]
    public void PointDistanceTextAndFloats()
    {
        var p = new Point3D(1, 2, 3);
        // Differences 3, 12 and 4 give the square root of 169, which is 13.
        Assert.Equal(13f, p.Distance(new Point3D(4, 14, 7)));
        // Each coordinate prints with three integer digits and two decimals: -2.5 becomes -002.50
        // and 123.456 rounds to 123.46.
        Assert.Equal("001.00|-002.50|123.46", new Point3D(1, -2.5f, 123.456f).ToString());
        Assert.Equal(new[] { 1f, 2, 3 }, p.getFloats());
    }
}
