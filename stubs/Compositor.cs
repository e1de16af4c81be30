// Stand-in for the native core's region compositor: a plain stand-in, since compositing
// pixels is out of reach. It keeps its source, scale, flips, layers, buffers and buffer queue.
// The image size comes from the source's header (a JP2 source after read_header, an MJ2 video
// track's header, the SIZ marker of a JPX file's first codestream, a raw codestream source's main
// header read at create); the number of quality layers and of components from the first
// codestream's main header (SIZ, COD). Composing is taken as done the moment a buffer is made;
// halt_processing leaves it undone until refresh. Buffers come from the managed compositor's
// allocate_buffer when it gives one, else the compositor makes its own; either way it owns them
// and, when done with one (a new create and its own deletion included), tells delete_buffer and
// frees it.
// Overlay parameters (nothing here hands them out) are plain: they answer from their fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public unsafe struct miremex_region_compositor
{
    internal void* source;
    /// <summary>1: a compressed source (JP2 source); 2: a JPX source; 3: an MJ2 source.</summary>
    internal int source_kind, threshold, error_level, quality_layers;
    internal int width, height, num_components, num_layers, num_codestreams;
    internal int single_stream, single_component;
    internal miremex_component_access_mode access_mode;
    internal float scale;
    internal bool pre_initialize, transpose, vflip, hflip, halted, single;
    internal jpx_frame_expander* frame;
}

public unsafe struct miremex_compositor_buf
{
    internal uint* buf;
    internal int row_gap;
}

public unsafe struct miremex_overlay_params
{
    internal int codestream_idx, compositing_layer_idx, max_painting_border, num_aux_params;
    internal long* aux_params;
    internal int ring_stride, ring_radius;
}

public enum miremex_component_access_mode
{
    MIREMEX_WANT_CODESTREAM_COMPONENTS,
    MIREMEX_WANT_OUTPUT_COMPONENTS
}

/// <summary>What a compositor keeps beyond plain fields: its layers, working buffer and queue.
/// Dropping it lets every buffer go through the compositor's delete_buffer.</summary>
internal sealed unsafe class CompositorState : IDisposable
{
    internal miremex_region_compositor* owner;
    /// <summary>Active compositing layers and the frame each shows.</summary>
    internal readonly SortedDictionary<int, int> layers = new SortedDictionary<int, int>();
    internal readonly List<int> inactive = new List<int>();
    internal miremex_compositor_buf* buffer;
    internal miremex_coords buffer_size;
    internal readonly List<(IntPtr buf, long stamp, int id)> queue = new List<(IntPtr, long, int)>();

    public void Dispose()
    {
        if (buffer != null)
            Module1.CompositorRelease(owner, buffer);
        foreach (var q in queue)
            Module1.CompositorRelease(owner, (miremex_compositor_buf*)q.buf);
        queue.Clear();
    }
}

internal static unsafe partial class MiremexNative
{
    internal static miremex_compositor_buf* miremex_compositor_buf_construct(miremex_compositor_buf* p)
    {
        *p = default(miremex_compositor_buf);
        return p;
    }

    internal static void miremex_compositor_buf_init(miremex_compositor_buf* p, uint* buf, int row_gap)
    {
        p->buf = buf;
        p->row_gap = row_gap;
    }
}

partial class Module1
{
    private static unsafe void CompositorCreate(miremex_region_compositor* c, void* source, int kind, int threshold)
    {
        NativeHeap.Drop(c);
        *c = default(miremex_region_compositor);
        c->source = source;
        c->source_kind = (source == null) ? 0 : kind;
        c->threshold = threshold;
        CompositorState s = NativeHeap.State<CompositorState>(c);
        s.owner = c;
        if (source != null)
            s.layers[0] = 0; // the first compositing layer is shown
    }

    /// <summary>A JP2 source's headers are read once read_header has run; any other source is a
    /// raw codestream, whose main header is read from it now.</summary>
    unsafe internal static void bkq(miremex_region_compositor* c, miremex_compressed_source* source, int persistent_cache_threshold)
    {
        CompositorCreate(c, source, 1, persistent_cache_threshold);
        CompressedSourceState raw = (source == null) ? null : NativeHeap.Find<CompressedSourceState>(source);
        if (raw != null && !(raw is Jp2SourceState))
            CompositorReadMainHeader(c, raw);
    }

    unsafe internal static void bkq(miremex_region_compositor* c, jpx_source* source, int persistent_cache_threshold)
    {
        CompositorCreate(c, source, 2, persistent_cache_threshold);
    }

    unsafe internal static void bkq(miremex_region_compositor* c, mj2_source* source, int persistent_cache_threshold)
    {
        CompositorCreate(c, source, 3, persistent_cache_threshold);
    }

    /// <summary>Reads the source's headers once they are there; true when the image size is known.</summary>
    private static unsafe bool CompositorHeaders(miremex_region_compositor* c)
    {
        if (c->width > 0 || c->source == null)
            return c->width > 0;
        FamilySrcState src = null;
        if (c->source_kind == 1 && NativeHeap.Find<Jp2SourceState>(c->source) is Jp2SourceState jp2 && jp2.width > 0)
        {
            src = jp2.src;
            (c->width, c->height) = (jp2.width, jp2.height);
        }
        else if (c->source_kind == 2)
        {
            jp2_family_src* f = MiremexNative.jpx_source_get_ultimate_src((jpx_source*)c->source);
            src = (f == null) ? null : NativeHeap.Find<FamilySrcState>(f);
        }
        else if (c->source_kind == 3 && NativeHeap.Find<Mj2SourceState>(c->source) is Mj2SourceState mj2)
        {
            Mj2Track track = mj2.tracks.FirstOrDefault(t => t.handler == Jp2Boxes.Type("vide"));
            if (track != null)
                (src, c->width, c->height) = (mj2.src, track.width, track.height);
        }
        if (src != null)
            CompositorMainHeader(c, src.data, 0, src.data.Length);
        return c->width > 0;
    }

    /// <summary>Finds the first codestream ('jp2c' box, top level or inside 'mdat') and reads its
    /// main header.</summary>
    private static unsafe void CompositorMainHeader(miremex_region_compositor* c, byte[] data, long start, long end)
    {
        foreach (Jp2Box box in Jp2Boxes.Children(data, start, end))
        {
            if (box.type == Jp2Boxes.Type("mdat"))
                CompositorMainHeader(c, data, box.contents, box.end);
            if (box.type == Jp2Boxes.Type("jp2c") && c->num_codestreams++ == 0)
                CompositorMarkers(c, data, box.contents, box.end);
        }
    }

    /// <summary>Reads, one read each, SOC and then each marker segment of the source's main
    /// header up to the first tile-part or EOC; stops at a short read or anything else.</summary>
    private static unsafe void CompositorReadMainHeader(miremex_region_compositor* c, CompressedSourceState s)
    {
        MemoryStream header = new MemoryStream();
        byte[] b = new byte[4];
        if (s.Read(b, 0, 2) < 2 || b[0] != 0xFF || b[1] != 0x4F)
            return;
        header.Write(b, 0, 2);
        while (s.Read(b, 0, 4) == 4 && b[0] == 0xFF && b[1] != 0x90 && b[1] != 0xD9)
        {
            byte[] segment = new byte[Math.Max(0, ((b[2] << 8) | b[3]) - 2)];
            if (s.Read(segment, 0, segment.Length) < segment.Length)
                break;
            header.Write(b, 0, 4);
            header.Write(segment, 0, segment.Length);
        }
        c->num_codestreams = 1;
        CompositorMarkers(c, header.ToArray(), 0, header.Length);
    }

    /// <summary>SIZ gives the size (where the source gave none) and components, COD the quality
    /// layers, of the codestream whose SOC lies at start.</summary>
    private static unsafe void CompositorMarkers(miremex_region_compositor* c, byte[] data, long start, long end)
    {
        for (long pos = start + 2; pos + 4 <= end; pos += 2 + Jp2Boxes.ReadUInt16(data, pos + 2))
        {
            ushort marker = Jp2Boxes.ReadUInt16(data, pos);
            if (marker == 0xFF51)
            {
                if (c->width == 0)
                {
                    c->width = (int)(Jp2Boxes.ReadUInt32(data, pos + 6) - Jp2Boxes.ReadUInt32(data, pos + 14));
                    c->height = (int)(Jp2Boxes.ReadUInt32(data, pos + 10) - Jp2Boxes.ReadUInt32(data, pos + 18));
                }
                c->num_components = Jp2Boxes.ReadUInt16(data, pos + 38);
            }
            else if (marker == 0xFF52)
                c->num_layers = Jp2Boxes.ReadUInt16(data, pos + 6);
            else if (marker == 0xFF90 || marker == 0xFFD9)
                break;
        }
    }

    private static unsafe bool CompositorTotalDims(miremex_region_compositor* c, miremex_dims* dims)
    {
        if (!CompositorHeaders(c) || c->scale <= 0 || (NativeHeap.State<CompositorState>(c).layers.Count == 0 && !c->single))
            return false;
        dims->pos = default(miremex_coords);
        dims->size.x = (int)Math.Ceiling(c->width * c->scale);
        dims->size.y = (int)Math.Ceiling(c->height * c->scale);
        aqb(dims, c->transpose, c->vflip, c->hflip);
        return true;
    }

    /// <summary>Tells the managed compositor's delete_buffer, then frees the buffer.</summary>
    internal static unsafe void CompositorRelease(miremex_region_compositor* c, miremex_compositor_buf* buf)
    {
        RegionCompositorReleaseBuffer((_aux_delegator__miremex_region_compositor*)c, buf);
        delete(buf);
    }

    unsafe internal static void bkr(miremex_region_compositor* c, int error_level)
    {
        c->error_level = error_level;
    }

    unsafe internal static void bcu(miremex_region_compositor* c, bool pre_initialize)
    {
        c->pre_initialize = pre_initialize;
    }

    unsafe internal static bool bkt(miremex_region_compositor* c, int layer_idx, int frame_idx)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        if (!s.layers.ContainsKey(layer_idx))
            return false;
        s.layers[layer_idx] = frame_idx;
        return true;
    }

    /// <summary>A negative layer_idx removes every layer; a layer not removed permanently stays
    /// inactive until culled.</summary>
    unsafe internal static void bku(miremex_region_compositor* c, int layer_idx, bool permanent)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        foreach (int layer in s.layers.Keys.Where(k => layer_idx < 0 || k == layer_idx).ToList())
        {
            s.layers.Remove(layer);
            if (!permanent)
                s.inactive.Add(layer);
        }
    }

    /// <summary>Shows one component of one codestream instead of the layers; answers the
    /// codestream's index, or -1 when there is no such codestream or component.</summary>
    unsafe internal static int bkv(miremex_region_compositor* c, int stream_idx, int component_idx, miremex_component_access_mode access_mode)
    {
        if (!CompositorHeaders(c) || stream_idx < 0 || stream_idx >= c->num_codestreams || component_idx < 0 || component_idx >= c->num_components)
            return -1;
        bku(c, -1, false);
        (c->single, c->single_stream, c->single_component, c->access_mode) = (true, stream_idx, component_idx, access_mode);
        return stream_idx;
    }

    unsafe internal static void bkw(miremex_region_compositor* c, int max_inactive)
    {
        List<int> inactive = NativeHeap.State<CompositorState>(c).inactive;
        if (inactive.Count > max_inactive)
            inactive.RemoveRange(0, inactive.Count - Math.Max(max_inactive, 0));
    }

    unsafe internal static void bkx(miremex_region_compositor* c, jpx_frame_expander* expander)
    {
        c->frame = expander;
    }

    unsafe internal static bool bky(miremex_region_compositor* c)
    {
        return c->source != null && !CompositorHeaders(c);
    }

    unsafe internal static void bkz(miremex_region_compositor* c, bool transpose, bool vflip, bool hflip, float scale)
    {
        (c->transpose, c->vflip, c->hflip, c->scale) = (transpose, vflip, hflip, scale);
    }

    unsafe internal static bool blc(miremex_region_compositor* c, miremex_dims* dims)
    {
        return CompositorTotalDims(c, dims);
    }

    /// <summary>The working buffer covers the whole composition; it is made anew when the
    /// composition's size changed, asking the managed compositor first.</summary>
    unsafe internal static miremex_compositor_buf* bld(miremex_region_compositor* c, miremex_dims* region)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        miremex_dims dims;
        if (!CompositorTotalDims(c, &dims))
            return null;
        if (s.buffer != null && (s.buffer_size.x != dims.size.x || s.buffer_size.y != dims.size.y))
        {
            CompositorRelease(c, s.buffer);
            s.buffer = null;
        }
        if (s.buffer == null)
        {
            miremex_coords actual = dims.size;
            s.buffer = RegionCompositorGetBuffer((_aux_delegator__miremex_region_compositor*)c, dims.size, &actual, s.layers.Count > 1);
            if (s.buffer == null)
                s.buffer = MiremexNative.miremex_compositor_buf_construct((miremex_compositor_buf*)@new(48));
            s.buffer_size = dims.size;
            c->halted = false;
        }
        *region = dims;
        return s.buffer;
    }

    /// <summary>Queues the working buffer once it is composed; the next one is made on demand.</summary>
    unsafe internal static bool ble(miremex_region_compositor* c, long stamp, int id)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        if (!bkp(c))
            return false;
        s.queue.Add(((IntPtr)s.buffer, stamp, id));
        s.buffer = null;
        return true;
    }

    unsafe internal static bool blf(miremex_region_compositor* c)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        if (s.queue.Count == 0)
            return false;
        CompositorRelease(c, (miremex_compositor_buf*)s.queue[0].buf);
        s.queue.RemoveAt(0);
        return true;
    }

    unsafe internal static bool blg(miremex_region_compositor* c, int elt, long* stamp, int* id)
    {
        CompositorState s = NativeHeap.State<CompositorState>(c);
        if (elt < 0 || elt >= s.queue.Count)
            return false;
        if (stamp != null)
            *stamp = s.queue[elt].stamp;
        if (id != null)
            *id = s.queue[elt].id;
        return true;
    }

    unsafe internal static void blh(miremex_region_compositor* c)
    {
        while (blf(c))
        {
        }
    }

    unsafe internal static void bli(miremex_region_compositor* c, int quality_layers)
    {
        c->quality_layers = quality_layers;
    }

    unsafe internal static int blj(miremex_region_compositor* c)
    {
        return CompositorHeaders(c) ? c->num_layers : 0;
    }

    unsafe internal static bool bkp(miremex_region_compositor* c)
    {
        return NativeHeap.State<CompositorState>(c).buffer != null && !c->halted;
    }

    /// <summary>Composes afresh (undoing a halt); false while the source's headers are missing.</summary>
    unsafe internal static bool blk(miremex_region_compositor* c)
    {
        if (!CompositorHeaders(c))
            return false;
        c->halted = false;
        return true;
    }

    unsafe internal static void bll(miremex_region_compositor* c)
    {
        c->halted = true;
    }

    /// <summary>No overlays are ever configured here, so there is nothing to repaint.</summary>
    unsafe internal static void bls(miremex_region_compositor* c, bool start_from_scratch)
    {
    }

    // Overlay parameters.
    unsafe internal static int ahf(miremex_overlay_params* p) { return p->codestream_idx; }

    unsafe internal static int ahg(miremex_overlay_params* p) { return p->compositing_layer_idx; }

    unsafe internal static int ahh(miremex_overlay_params* p) { return p->max_painting_border; }

    unsafe internal static int ahi(miremex_overlay_params* p) { return p->num_aux_params; }

    unsafe internal static long ahj(miremex_overlay_params* p, int param_idx)
    {
        return (param_idx >= 0 && param_idx < p->num_aux_params) ? p->aux_params[param_idx] : 0;
    }

    unsafe internal static void ahl(miremex_overlay_params* p) { p->ring_stride = p->ring_radius = 0; }

    unsafe internal static void bbc(miremex_overlay_params* p, int stride, int radius) { (p->ring_stride, p->ring_radius) = (stride, radius); }
}
