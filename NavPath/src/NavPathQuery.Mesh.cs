using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The mesh half of NavPathQuery: building the query over a walkable mesh and asking the native
/// side for a path.
/// </summary>
public partial class NavPathQuery
{
    /// <summary>
    /// Native callback for memory allocations.
    /// </summary>
    public unsafe delegate void* allocPtr(int size, dtAllocHint hint);

    /// <summary>
    /// Native callback for memory deallocations.
    /// </summary>
    public unsafe delegate void freePtr(void* ptr);

    /// <summary>
    /// Whether a block lives as long as the mesh or only during one query.
    /// </summary>
    public enum dtAllocHint
    {
        DT_ALLOC_PERM,
        DT_ALLOC_TEMP
    }

    /// <summary>
    /// Builds a query over a walkable mesh: vertices, and quads of four vertex indices each, in
    /// order around the quad. Quads that share an edge are walkable into each other.
    /// </summary>
    public unsafe NavPathQuery(Point3D[] vertices, IndexQuad[] squares)
    {
        guid = Guid.NewGuid();
        allocPointers[guid] = SAlloc;
        freePointers[guid] = SFree;
        allocUnmanPointers[guid] = Marshal.GetFunctionPointerForDelegate(allocPointers[guid]);
        freeUnmanPointers[guid] = Marshal.GetFunctionPointerForDelegate(freePointers[guid]);
        memlist[guid] = new HashSet<long>();

        vertexFloatArr = (float*)Module1.malloc((ulong)(vertices.Length * 3 * sizeof(float)));
        for (int i = 0; i < vertices.Length; i++)
        {
            vertexFloatArr[i * 3] = vertices[i].x;
            vertexFloatArr[i * 3 + 1] = vertices[i].y;
            vertexFloatArr[i * 3 + 2] = vertices[i].z;
        }
        squareIntArr = (int*)Module1.malloc((ulong)(squares.Length * 4 * sizeof(int)));
        for (int i = 0; i < squares.Length; i++)
        {
            squareIntArr[i * 4] = squares[i].a;
            squareIntArr[i * 4 + 1] = squares[i].b;
            squareIntArr[i * 4 + 2] = squares[i].c;
            squareIntArr[i * 4 + 3] = squares[i].d;
        }
        // Half extents of the box around a point in which its quad is looked for.
        m_polyPickExt = new float[] { 2, 4, 2 };
        dxppath = (dxpPath*)Module1.malloc((ulong)sizeof(dxpPath));

        Monitor.Enter(interopLock);
        try
        {
            SetMemoryTarget();
            Module1.bhc(dxppath, vertexFloatArr, vertices.Length, squareIntArr, squares.Length);
        }
        finally
        {
            Monitor.Exit(interopLock);
        }
    }

    /// <summary>
    /// Makes this instance the target of the memory callbacks and hands them to the native side.
    /// </summary>
    private void SetMemoryTarget()
    {
        memWorkGuid = guid;
        Module1.dtAllocSetCustom(allocUnmanPointers[guid], freeUnmanPointers[guid]);
    }

    /// <summary>
    /// Returns the path between two positions as x, y, z triples; empty when either position is
    /// off the walkable mesh or there is no route.
    /// </summary>
    public unsafe float[] Pa(float[] s, float[] e)
    {
        float[] points = new float[(MAX_POLYS + 1) * 3];
        int count;
        Monitor.Enter(interopLock);
        try
        {
            SetMemoryTarget();
            fixed (float* sp = s, ep = e, ext = m_polyPickExt, pp = points)
            {
                count = Module1.bhp(dxppath, sp, ep, ext, MAX_POLYS, pp);
            }
        }
        finally
        {
            Monitor.Exit(interopLock);
        }
        float[] ret = new float[count * 3];
        Array.Copy(points, ret, ret.Length);
        return ret;
    }
}
