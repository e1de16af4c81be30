// Stand-in for the native core's global helpers, line buffers, colour transforms and coding
// engines. The helpers, line buffers and RGB<->YCC transforms are real; codestream
// coding is out of reach, so the engines and colour converter are a plain stand-in that keeps
// whether they were started (or set up) and answers from it.
using System;
using System.Runtime.InteropServices;

public struct miremex_line_buf
{
    public int width;
}

public struct jp2_colour_converter
{
    public long handle;
}

public struct miremex_stripe_compressor
{
    public bool started;
}

public struct miremex_stripe_decompressor
{
    public bool started;
}

public struct miremex_region_decompressor
{
    public bool started;
}

public struct miremex_push_ifc
{
    public long handle;
}

public struct miremex_pull_ifc
{
    public long handle;
}

public struct miremex_encoder
{
    public long handle;
}

public struct miremex_decoder
{
    public long handle;
}

public struct miremex_analysis
{
    public long handle;
}

public struct miremex_synthesis
{
    public long handle;
}

public struct miremex_multi_analysis
{
    public long handle;
}

public struct miremex_multi_synthesis
{
    public long handle;
}

public struct miremex_block
{
    public miremex_coords size;
    public miremex_dims region;
    public int max_passes, max_bytes, max_samples, max_contexts;
}

public struct miremex_block_encoder
{
}

public struct miremex_block_decoder
{
}

public struct miremex_sample_allocator
{
}

public struct miremex_codestream
{
    public long handle;
}

public struct miremex_codestream_comment
{
    public long handle;
}

public struct miremex_tile
{
    public long handle;
}

public struct miremex_tile_comp
{
    public long handle;
}

public struct miremex_resolution
{
    public long handle;
}

public struct miremex_node
{
    public long handle;
}

public struct miremex_subband
{
    public long handle;
}

public struct miremex_precinct
{
    public long handle;
}

public struct miremex_roi_image
{
}

public struct miremex_roi_node
{
}

/// <summary>The C library's FILE.</summary>
public struct _iobuf
{
}

/// <summary>Samples of a line buffer: 16-bit (shorts) or 32-bit, absolute integers or
/// (when not absolute) floats / fixed-point shorts; extend_left samples precede sample 0.</summary>
internal sealed class LineBufState
{
    internal bool absolute, shorts;
    internal int left, right;
    internal float[] f;
    internal int[] i;
    internal short[] s;

    internal double this[int n]
    {
        get { return f != null ? f[left + n] : i != null ? i[left + n] : s[left + n]; }
        set
        {
            if (f != null) f[left + n] = (float)value;
            else if (i != null) i[left + n] = (int)Math.Round(value);
            else s[left + n] = (short)Math.Round(value);
        }
    }
}

internal sealed class SampleAllocatorState
{
    internal long requested;
    internal bool finalized;
}

partial class Module1
{
    [DllImport("libc", EntryPoint = "fseek")]
    private static extern unsafe int libc_fseek(_iobuf* fp, long offset, int origin);

    private static unsafe sbyte* core_version;

    // Boxes that hold only other boxes: JP2 header, resolution and UUID-info; JPX codestream and
    // layer headers, colour group, fragment table, composition, association and desired
    // reproductions; MJ2 (ISO base media) movie, track, media, media info, data info, sample
    // table, edit, user data and movie-fragment boxes.
    private static readonly string[] superboxes = { "jp2h", "res ", "uinf", "jpch", "jplh", "cgrp",
        "ftbl", "comp", "asoc", "drep", "moov", "trak", "mdia", "minf", "dinf", "stbl", "edts",
        "udta", "mvex", "moof", "traf", "mfra" };

    internal static bool jp2_is_superbox(uint box_type)
    {
        foreach (string t in superboxes)
            if (box_type == Jp2Boxes.Type(t))
                return true;
        return false;
    }

    internal static unsafe sbyte* miremex_get_core_version()
    {
        // The core is compiled into this assembly, so its version is the assembly's.
        if (core_version == null)
            core_version = (sbyte*)Marshal.StringToHGlobalAnsi(typeof(Module1).Assembly.GetName().Version.ToString());
        return core_version;
    }

    internal static int miremex_get_num_processors()
    {
        return Environment.ProcessorCount;
    }

    internal static unsafe int miremex_fseek(_iobuf* fp, long offset, int origin)
    {
        return libc_fseek(fp, offset, origin);
    }

    // pre_create: records the width and layout (and the storage asked of the allocator).
    internal static unsafe void ata(miremex_line_buf* line, miremex_sample_allocator* allocator, int width, bool absolute, bool use_shorts, int extend_left, int extend_right)
    {
        line->width = width;
        NativeHeap.SetState(line, new LineBufState { absolute = absolute, shorts = use_shorts, left = extend_left, right = extend_right });
        if (allocator != null)
            NativeHeap.State<SampleAllocatorState>(allocator).requested += (long)(extend_left + width + extend_right) * (use_shorts ? 2 : 4);
    }

    // create: allocates the samples that pre_create laid out.
    internal static unsafe void atb(miremex_line_buf* line)
    {
        LineBufState st = NativeHeap.Find<LineBufState>(line);
        int n = st.left + line->width + st.right;
        if (st.shorts) st.s = new short[n];
        else if (st.absolute) st.i = new int[n];
        else st.f = new float[n];
    }

    internal static unsafe void asv(miremex_sample_allocator* allocator)
    {
        NativeHeap.State<SampleAllocatorState>(allocator).finalized = true;
    }

    // Absolute (reversible) samples take the reversible colour transform (RCT), the others the
    // irreversible one (ICT), in place.
    internal static unsafe void miremex_convert_rgb_to_ycc(miremex_line_buf* c1, miremex_line_buf* c2, miremex_line_buf* c3)
    {
        LineBufState a = NativeHeap.Find<LineBufState>(c1), b = NativeHeap.Find<LineBufState>(c2), c = NativeHeap.Find<LineBufState>(c3);
        for (int n = 0; n < c1->width; n++)
        {
            double r = a[n], g = b[n], bl = c[n];
            if (a.absolute)
            {
                a[n] = Math.Floor((r + 2 * g + bl) / 4); b[n] = bl - g; c[n] = r - g;
            }
            else
            {
                a[n] = 0.299 * r + 0.587 * g + 0.114 * bl;
                b[n] = -0.168736 * r - 0.331264 * g + 0.5 * bl;
                c[n] = 0.5 * r - 0.418688 * g - 0.081312 * bl;
            }
        }
    }

    internal static unsafe void miremex_convert_ycc_to_rgb(miremex_line_buf* c1, miremex_line_buf* c2, miremex_line_buf* c3, int width)
    {
        LineBufState a = NativeHeap.Find<LineBufState>(c1), b = NativeHeap.Find<LineBufState>(c2), c = NativeHeap.Find<LineBufState>(c3);
        if (width < 0)
            width = c1->width;
        for (int n = 0; n < width; n++)
        {
            double y = a[n], cb = b[n], cr = c[n];
            if (a.absolute)
            {
                double g = y - Math.Floor((cb + cr) / 4);
                a[n] = cr + g; b[n] = g; c[n] = cb + g;
            }
            else
            {
                a[n] = y + 1.402 * cr; b[n] = y - 0.344136 * cb - 0.714136 * cr; c[n] = y + 1.772 * cb;
            }
        }
    }

    // Colour converter: exists once the core has set it up from a colour description (handle
    // non-zero, flags in the state table); nothing in this surface sets one up.
    private sealed class ColourConverterState
    {
        internal bool wide_gamut, approximate, non_trivial;
    }

    internal static unsafe void ClearColourConverter(jp2_colour_converter* cc)
    {
        cc->handle = 0;
        NativeHeap.Drop(cc);
    }

    internal static unsafe void bob(jp2_colour_converter* cc)
    {
        ClearColourConverter(cc);
    }

    internal static unsafe bool bod(jp2_colour_converter* cc)
    {
        ColourConverterState st = NativeHeap.Find<ColourConverterState>(cc);
        return st != null && st.wide_gamut;
    }

    internal static unsafe bool boe(jp2_colour_converter* cc)
    {
        ColourConverterState st = NativeHeap.Find<ColourConverterState>(cc);
        return st != null && st.approximate;
    }

    internal static unsafe bool bof(jp2_colour_converter* cc)
    {
        ColourConverterState st = NativeHeap.Find<ColourConverterState>(cc);
        return st != null && st.non_trivial;
    }

    // The conversions answer whether the converter converted: only one that exists does (a
    // trivial one leaves the samples as they are).
    internal static unsafe bool bog(jp2_colour_converter* cc, miremex_line_buf* line, int width)
    {
        return cc->handle != 0;
    }

    internal static unsafe bool boh(jp2_colour_converter* cc, miremex_line_buf* red, miremex_line_buf* green, miremex_line_buf* blue, int width)
    {
        return bog(cc, red, width);
    }

    internal static unsafe bool boi(jp2_colour_converter* cc, miremex_line_buf* red, miremex_line_buf* green, miremex_line_buf* blue, miremex_line_buf* extra, int width)
    {
        return bog(cc, red, width);
    }

    // Engines: constructed not started; finish answers whether it was started, and stops it.
    internal static unsafe miremex_stripe_compressor* blw(miremex_stripe_compressor* p)
    {
        p->started = false;
        return p;
    }

    internal static unsafe bool bly(miremex_stripe_compressor* p, int num_layer_specs, long* layer_sizes, ushort* layer_slopes)
    {
        bool started = p->started;
        p->started = false;
        return started;
    }

    internal static unsafe bool FinishStripeCompressor(miremex_stripe_compressor* p, int num_layer_specs, nint layer_sizes, nint layer_slopes)
    {
        return bly(p, num_layer_specs, (long*)layer_sizes, (ushort*)layer_slopes);
    }

    internal static unsafe miremex_stripe_decompressor* StripeDecompressorConstruct(miremex_stripe_decompressor* p)
    {
        p->started = false;
        return p;
    }

    internal static unsafe bool StripeDecompressorFinish(miremex_stripe_decompressor* p)
    {
        bool started = p->started;
        p->started = false;
        return started;
    }

    internal static unsafe bool FinishStripeDecompressor(miremex_stripe_decompressor* p)
    {
        return StripeDecompressorFinish(p);
    }

    internal static unsafe miremex_region_decompressor* bom(miremex_region_decompressor* p)
    {
        p->started = false;
        return p;
    }

    internal static unsafe bool bop(miremex_region_decompressor* p)
    {
        bool started = p->started;
        p->started = false;
        return started;
    }
}

internal static unsafe partial class MiremexNative
{
    // Blocks keep the capacities asked for; they only grow.
    internal static void miremex_block_set_max_passes(miremex_block* b, int new_passes, bool copy_existing)
    {
        b->max_passes = Math.Max(b->max_passes, new_passes);
    }

    internal static void miremex_block_set_max_bytes(miremex_block* b, int new_bytes, bool copy_existing)
    {
        b->max_bytes = Math.Max(b->max_bytes, new_bytes);
    }

    internal static void miremex_block_set_max_samples(miremex_block* b, int new_samples)
    {
        b->max_samples = Math.Max(b->max_samples, new_samples);
    }

    internal static void miremex_block_set_max_contexts(miremex_block* b, int new_contexts)
    {
        b->max_contexts = Math.Max(b->max_contexts, new_contexts);
    }

    // No block coding runs here, so there are no timing statistics to report.
    internal static void miremex_block_finish_timing(miremex_block* b)
    {
    }

    internal static miremex_block_encoder* miremex_block_encoder_construct(miremex_block_encoder* p)
    {
        return p;
    }

    internal static miremex_block_decoder* miremex_block_decoder_construct(miremex_block_decoder* p)
    {
        return p;
    }
}
