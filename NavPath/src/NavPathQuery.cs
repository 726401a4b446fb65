using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;

/// <summary>
/// This class is the main interface to the navigation mesh tools.
/// </summary>
public partial class NavPathQuery : IDisposable
{
    /// <summary>
    /// The maximum number of polygons supported.
    /// </summary>
    private static int MAX_POLYS = 256 * 10;

    /// <summary>
    /// Lock sync mechanism to prevent multiple instances from accessing memory interop functions at once.
    /// </summary>
    private static object interopLock = new object();

    private static bool othertalive = false;
    /// <summary>
    /// Contains the C++ callback method for memory allocations.
    /// </summary>
    private static Dictionary<Guid, allocPtr> allocPointers = new Dictionary<Guid, allocPtr>();
    /// <summary>
    /// Contains the C++ callback method for memory deallocations.
    /// </summary>
    private static Dictionary<Guid, freePtr> freePointers = new Dictionary<Guid, freePtr>();
    /// <summary>
    /// Contains a pointer to the C++ callback method for memory allocations.
    /// </summary>
    private static Dictionary<Guid, IntPtr> allocUnmanPointers = new Dictionary<Guid, IntPtr>();
    /// <summary>
    /// Contains a pointer to the C++ callback method for memory deallocations.
    /// </summary>
    private static Dictionary<Guid, IntPtr> freeUnmanPointers = new Dictionary<Guid, IntPtr>();

    private static Dictionary<Guid, HashSet<long>> memlist = new Dictionary<Guid, HashSet<long>>();

    private static Guid memWorkGuid = Guid.Empty;

    private float[] m_polyPickExt;

    /// <summary>
    /// Memory free callback
    /// </summary>
    /// <param name="ptr">Unmanaged pointer to the memory block to free</param>
    private static unsafe void SFree(void* ptr)
    {
        //Change this instance's memory block list
        memlist[memWorkGuid].Remove((long)ptr);

        Module1.free(ptr);
    }

    /// <summary>
    /// Memory allocation callback
    /// </summary>
    /// <param name="size">Number of bytes to allocate</param>
    private static unsafe void* SAlloc(int size, dtAllocHint hint)
    {
        // The int size is widened to ulong, so a negative size turns into a very large request.
        void* ptr = Module1.malloc((ulong)size);

        //Change this instance's memory block list
        memlist[memWorkGuid].Add((long)ptr);

        return ptr;
    }

    /// <summary>
    /// Deallocates all unfreed memory when die (or Dispose) is called.
    /// This is to prevent crashes that may occur when this class is used as a singleton- that there remains unfreed memory blocks to
    /// be freed later, crashing the application.
    /// </summary>
    private static unsafe void FreeTrackedBlocks()
    {       
        // This throws KeyNotFoundException if memWorkGuid has no list in memlist.
        HashSet<long> curmemlist = memlist[memWorkGuid];
        
        Stopwatch watch = new Stopwatch();

        watch.Restart();

        // The set is only read inside the loop and cleared afterwards, because changing a HashSet
        // while enumerating it throws.
        foreach (long ptr in curmemlist)
        {
            Module1.free((void*)ptr);
        }

        Console.WriteLine("Elapsed dealloc time: {0}ms for {1} allocs", watch.ElapsedMilliseconds, curmemlist.Count);
        
        curmemlist.Clear();
    }

    unsafe private int* squareIntArr;
    unsafe private float* vertexFloatArr;

    public unsafe dxpPath* dxppath;
    public bool dead;

    public int holdXId;

    public Guid guid;

    public unsafe void die()
    {
        if (!dead)
        {
            // Dead is tested again after taking the lock, so two callers racing past the first
            // test free the blocks only once.
            Monitor.Enter(interopLock);
            try
            {
                if (!dead)
                {
                    SetMemoryTarget();
                    dead = true;

                    // Bhf receives dxppath before the blocks below are freed, so it never sees a
                    // freed pointer.
                    Module1.bhf(dxppath);

                    Module1.free(vertexFloatArr);
                    Module1.free(squareIntArr);
                    Module1.free(dxppath);

                    // Any blocks still tracked for memWorkGuid are freed before the guid's entries
                    // are removed from the dictionaries.
                    FreeTrackedBlocks();

                    memlist.Remove(guid);
                    allocPointers.Remove(guid);
                    freePointers.Remove(guid);

                    // This keeps the object reachable until the native calls above have returned.
                    GC.KeepAlive(this);
                }
            }
            finally
            {
                Monitor.Exit(interopLock);
            }
        }

    }

    public unsafe void Co()
    {
            Monitor.Enter(interopLock);
            try
            {
                SetMemoryTarget();
                Module1.bhn(dxppath);
            }
            finally
            {
                Monitor.Exit(interopLock);
            }
            GC.KeepAlive(this);
    }

    public unsafe void Ro(uint ob)
    {
            Monitor.Enter(interopLock);
            try
            {
                SetMemoryTarget();
                Module1.bhl(dxppath, ob);
            }
            finally
            {
                Monitor.Exit(interopLock);
            }
            GC.KeepAlive(this);
    }

    private void btt()
    {
        die();
    }

    private void btu()
    {
        die();
    }

    /// <summary>
    /// Returns an array of points that represent a path between two positions.
    /// </summary>
    /// <param name="s">Start position</param>
    /// <param name="e">End position</param>
    /// <returns>Point3D[] path array</returns>
    public Point3D[] Pa(Point3D s, Point3D e)
    {
            Monitor.Enter(interopLock);
            try
            {
                SetMemoryTarget();


                float[] ret = Pa(s.getFloats(), e.getFloats());

                // Every three floats form one point, so 7 floats give two points and the last float
                // is dropped.
                Point3D[] path = new Point3D[ret.Length / 3];

                int n = 0;
                for (int i = 1; n < path.Length; i += 3)
                {
                    path[n] = new Point3D(ret[i - 1], ret[i], ret[i + 1]);

                    n += 1;
                }

                return path;
            }
            finally
            {
                // The lock is released on an exception above too.
                Monitor.Exit(interopLock);
            }
       
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Both branches call die, which does nothing once dead is set, so repeated disposal is
            // harmless.
            die();
        }
        else
        {
            die();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
