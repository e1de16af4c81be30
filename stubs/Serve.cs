// Stand-in for the native core's JPIP server objects: a plain stand-in. Serving image data
// is out of reach, so the server keeps its target, chunk sizes, current window and the client's
// cache model, and answers from them. Nothing here opens a server target on a file, so a target
// holds no codestreams: it has no codestream ranges and no regions of interest, and a server on
// it has nothing left to send.
using System;
using System.Collections.Generic;

public struct miremex_serve
{
    public long handle;
}

public struct miremex_serve_target
{
}

public struct miremex_servex
{
}

/// <summary>State of an initialized server.</summary>
internal sealed unsafe class ServeState : IDisposable
{
    internal miremex_serve_target* target;
    internal int max_chunk_size, chunk_prefix_bytes;
    internal bool ignore_relevance_info;
    internal miremex_window* window;
    /// <summary>Bytes and packets the client holds of each data-bin (or precinct range).</summary>
    internal readonly Dictionary<(int cls, int smin, int smax, long bin, long t, long c, long r, long p), (int bytes, int packets)> cache =
        new Dictionary<(int, int, int, long, long, long, long, long), (int, int)>();

    public void Dispose()
    {
        if (window != null)
            Module1.WindowDestruct(window);
        Module1.delete(window);
        window = null;
    }

    /// <summary>Keeps what the client holds of the precincts in the given ranges.</summary>
    internal void Model(bool augment, int smin, int smax, int tmin, int tmax, int cmin, int cmax, int rmin, int rmax, int pmin, int pmax, int bytes, int packets)
    {
        Model(augment, (0, smin, smax, -1, Span(tmin, tmax), Span(cmin, cmax), Span(rmin, rmax), Span(pmin, pmax)), bytes, packets);
    }

    static long Span(int min, int max) => ((long)min << 32) | (uint)max;

    internal void Model(bool augment, (int, int, int, long, long, long, long, long) key, int bytes, int packets)
    {
        (int bytes, int packets) had;
        if (cache.TryGetValue(key, out had))
            cache[key] = augment ? (Math.Max(had.bytes, bytes), Math.Max(had.packets, packets)) : (Math.Min(had.bytes, bytes), Math.Min(had.packets, packets));
        else if (augment)
            cache[key] = (bytes, packets);
    }
}

partial class Module1
{
    unsafe internal static void bss(miremex_serve* s, miremex_serve_target* target, int max_chunk_size, int chunk_prefix_bytes, bool ignore_relevance_info)
    {
        ShutdownServe(s);
        ServeState st = NativeHeap.State<ServeState>(s);
        st.target = target;
        st.max_chunk_size = max_chunk_size;
        st.chunk_prefix_bytes = chunk_prefix_bytes;
        st.ignore_relevance_info = ignore_relevance_info;
        s->handle = 1;
    }

    unsafe internal static void bst(miremex_serve* s)
    {
        ShutdownServe(s);
    }

    unsafe internal static void ShutdownServe(miremex_serve* s)
    {
        NativeHeap.Drop(s);
        ResetServeHandle(s);
    }

    unsafe internal static void bsu(miremex_serve* s, miremex_window* window)
    {
        ServeState st = NativeHeap.State<ServeState>(s);
        if (st.window == null)
            st.window = WindowConstruct((miremex_window*)@new(152));
        WindowCopyFrom(st.window, window, true);
    }

    unsafe internal static bool bsv(miremex_serve* s, miremex_window* window)
    {
        ServeState st = NativeHeap.Find<ServeState>(s);
        if (st == null || st.window == null)
        {
            WindowInit(window);
            return false;
        }
        WindowCopyFrom(window, st.window, true);
        return true;
    }

    unsafe internal static void bsw(miremex_serve* s, int stream_min, int stream_max, int tmin, int tmax, int cmin, int cmax, int rmin, int rmax, int pmin, int pmax, int available_bytes, int available_packets)
    {
        NativeHeap.State<ServeState>(s).Model(true, stream_min, stream_max, tmin, tmax, cmin, cmax, rmin, rmax, pmin, pmax, available_bytes, available_packets);
    }

    unsafe internal static void bsw(miremex_serve* s, int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes, int available_packets)
    {
        NativeHeap.State<ServeState>(s).Model(true, (databin_class, stream_min, stream_max, bin_id, 0, 0, 0, 0), available_bytes, available_packets);
    }

    unsafe internal static void bsx(miremex_serve* s, int stream_min, int stream_max, int tmin, int tmax, int cmin, int cmax, int rmin, int rmax, int pmin, int pmax, int available_bytes, int available_packets)
    {
        NativeHeap.State<ServeState>(s).Model(false, stream_min, stream_max, tmin, tmax, cmin, cmax, rmin, rmax, pmin, pmax, available_bytes, available_packets);
    }

    unsafe internal static void bsx(miremex_serve* s, int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes, int available_packets)
    {
        NativeHeap.State<ServeState>(s).Model(false, (databin_class, stream_min, stream_max, bin_id, 0, 0, 0, 0), available_bytes, available_packets);
    }

    /// <summary>Done once initialized: its target holds no codestreams, so nothing remains to
    /// send.</summary>
    unsafe internal static bool bsy(miremex_serve* s)
    {
        return s->handle != 0;
    }

    unsafe internal static IntPtr ServeTargetGetCodestreamRanges(miremex_serve_target* t, ref int num_ranges, int compositing_layer_idx)
    {
        num_ranges = 0;
        return IntPtr.Zero;
    }

    unsafe internal static int ServeTargetFindRoi(miremex_serve_target* t, int stream_id, sbyte* roi_name)
    {
        return 0;
    }

    unsafe internal static void bvj(miremex_servex* t)
    {
    }

    unsafe internal static void bvk(miremex_servex* t)
    {
    }
}
