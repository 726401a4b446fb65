using System;
using System.Linq;

/// <summary>
/// A 3 x 3 grid of 10 x 10 quads: a path across its middle row, again with the middle quad taken
/// out, and once more after it is put back.
/// </summary>
static class Program
{
    static void Main()
    {
        var vertices = new Point3D[16];
        for (int i = 0; i < 16; i++)
        {
            vertices[i] = new Point3D(i % 4 * 10, 0, i / 4 * 10);
        }
        var quads = new IndexQuad[9];
        for (int q = 0; q < 9; q++)
        {
            int v = q / 3 * 4 + q % 3;
            quads[q] = new IndexQuad(v, v + 1, v + 5, v + 4);
        }

        using (var query = new NavPathQuery(vertices, quads))
        {
            var start = new Point3D(5, 0, 15);
            var end = new Point3D(25, 0, 15);
            Print("path", query.Pa(start, end));
            query.Ro(4);
            Print("without quad 4", query.Pa(start, end));
            query.Co();
            Print("quad 4 back", query.Pa(start, end));
        }
    }

    static void Print(string title, Point3D[] path)
    {
        Console.WriteLine(title + ": " + string.Join("  ", path.Select(p => p.ToString())));
    }
}
