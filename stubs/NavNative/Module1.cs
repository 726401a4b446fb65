// Stand-in of the native navigation library that NavPathQuery calls; the real one is not
// available. It is small and plain: quads that share an edge are neighbours, a point belongs to the
// quad it lies in seen from above (Y up), and a path crosses the fewest quads, through the
// midpoints of the shared edges. Its own state is allocated through the callbacks registered with
// dtAllocSetCustom.
using System;
using System.Runtime.InteropServices;

/// <summary>The state of one mesh: the caller's vertices and quads, and what is built on them.</summary>
public unsafe struct dxpPath
{
    public float* verts;
    public int nverts;
    public int* quads;
    public int nquads;
    /// <summary>Four per quad: the quad across each edge, or -1.</summary>
    public int* neighbours;
    /// <summary>One per quad: 1 while the quad is taken out of the walkable set.</summary>
    public byte* removed;
}

public static unsafe class Module1
{
    private static delegate* unmanaged[Stdcall]<int, int, void*> alloc;
    private static delegate* unmanaged[Stdcall]<void*, void> release;

    public static void* malloc(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    public static void free(void* ptr)
    {
        Marshal.FreeHGlobal((IntPtr)ptr);
    }

    /// <summary>Sets the allocator that the mesh state is made with from now on.</summary>
    public static void dtAllocSetCustom(IntPtr allocFunc, IntPtr freeFunc)
    {
        alloc = (delegate* unmanaged[Stdcall]<int, int, void*>)allocFunc;
        release = (delegate* unmanaged[Stdcall]<void*, void>)freeFunc;
    }

    /// <summary>Builds the mesh state on the caller's vertices (x, y, z) and quads (four vertex indices).</summary>
    public static void bhc(dxpPath* path, float* verts, int nverts, int* quads, int nquads)
    {
        path->verts = verts;
        path->nverts = nverts;
        path->quads = quads;
        path->nquads = nquads;
        path->neighbours = (int*)alloc(nquads * 4 * sizeof(int), 0);
        path->removed = (byte*)alloc(nquads, 0);
        for (int q = 0; q < nquads; q++)
        {
            path->removed[q] = 0;
            for (int k = 0; k < 4; k++)
            {
                path->neighbours[q * 4 + k] = -1;
                for (int other = 0; other < nquads; other++)
                {
                    for (int m = 0; m < 4; m++)
                    {
                        if (other != q && EdgeKey(quads, other, m) == EdgeKey(quads, q, k))
                        {
                            path->neighbours[q * 4 + k] = other;
                        }
                    }
                }
            }
        }
    }

    /// <summary>Edge k of quad q as its two vertex indices, the smaller first.</summary>
    private static long EdgeKey(int* quads, int q, int k)
    {
        int a = quads[q * 4 + k], b = quads[q * 4 + (k + 1) % 4];
        return (long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b);
    }

    /// <summary>Frees the state that bhc allocated.</summary>
    public static void bhf(dxpPath* path)
    {
        release(path->neighbours);
        release(path->removed);
        path->neighbours = null;
        path->removed = null;
    }

    /// <summary>Takes quad ob out of the walkable set.</summary>
    public static void bhl(dxpPath* path, uint ob)
    {
        path->removed[ob] = 1;
    }

    /// <summary>Puts every removed quad back.</summary>
    public static void bhn(dxpPath* path)
    {
        for (int q = 0; q < path->nquads; q++)
        {
            path->removed[q] = 0;
        }
    }

    /// <summary>
    /// Writes the path from start to end into points as x, y, z triples: the start, the midpoint
    /// of each shared edge crossed, and the end. Returns the number of points; 0 when either point
    /// is off the walkable mesh, no route exists or it needs more than maxPolys quads.
    /// </summary>
    public static int bhp(dxpPath* path, float* start, float* end, float* ext, int maxPolys, float* points)
    {
        int from = FindQuad(path, start, ext), to = FindQuad(path, end, ext);
        if (from < 0 || to < 0)
        {
            return 0;
        }
        int* previous = (int*)alloc(path->nquads * sizeof(int), 1);
        int* queue = (int*)alloc(path->nquads * sizeof(int), 1);
        for (int q = 0; q < path->nquads; q++)
        {
            previous[q] = -1;
        }
        previous[from] = from;
        int head = 0, tail = 0;
        queue[tail++] = from;
        while (head < tail && previous[to] < 0)
        {
            int q = queue[head++];
            for (int k = 0; k < 4; k++)
            {
                int next = path->neighbours[q * 4 + k];
                if (next >= 0 && path->removed[next] == 0 && previous[next] < 0)
                {
                    previous[next] = q;
                    queue[tail++] = next;
                }
            }
        }

        int count = 0;
        if (previous[to] >= 0)
        {
            int crossed = 0;
            for (int q = to; q != from; q = previous[q])
            {
                crossed++;
            }
            if (crossed < maxPolys)
            {
                count = crossed + 2;
                Copy(start, points);
                Copy(end, points + (count - 1) * 3);
                for (int q = to; q != from; q = previous[q])
                {
                    SharedEdgeMidpoint(path, previous[q], q, points + crossed * 3);
                    crossed--;
                }
            }
        }
        release(previous);
        release(queue);
        return count;
    }

    private static void Copy(float* from, float* to)
    {
        to[0] = from[0];
        to[1] = from[1];
        to[2] = from[2];
    }

    private static void SharedEdgeMidpoint(dxpPath* path, int q, int next, float* point)
    {
        for (int k = 0; k < 4; k++)
        {
            if (path->neighbours[q * 4 + k] == next)
            {
                float* a = path->verts + path->quads[q * 4 + k] * 3;
                float* b = path->verts + path->quads[q * 4 + (k + 1) % 4] * 3;
                for (int i = 0; i < 3; i++)
                {
                    point[i] = (a[i] + b[i]) / 2;
                }
                return;
            }
        }
    }

    /// <summary>
    /// The walkable quad that holds the point seen from above, with its height within ext[1] of
    /// the quad's mean height; -1 when there is none.
    /// </summary>
    private static int FindQuad(dxpPath* path, float* p, float* ext)
    {
        for (int q = 0; q < path->nquads; q++)
        {
            if (path->removed[q] != 0)
            {
                continue;
            }
            int positive = 0, negative = 0;
            float height = 0;
            for (int k = 0; k < 4; k++)
            {
                float* a = path->verts + path->quads[q * 4 + k] * 3;
                float* b = path->verts + path->quads[q * 4 + (k + 1) % 4] * 3;
                float cross = (b[0] - a[0]) * (p[2] - a[2]) - (b[2] - a[2]) * (p[0] - a[0]);
                positive += cross > 0 ? 1 : 0;
                negative += cross < 0 ? 1 : 0;
                height += a[1] / 4;
            }
            if ((positive == 0 || negative == 0) && Math.Abs(p[1] - height) <= ext[1])
            {
                return q;
            }
        }
        return -1;
    }
}
