// Stand-in for the native core's JP2/JPX file, box and source/target objects.
// Family sources read whole files; input boxes read real box headers and contents from them;
// output boxes write real box headers, counted and handed on to their super-box or family
// target (a simulated family target counts bytes instead of storing them). JPX sources and
// targets are a plain stand-in: nothing in this surface opens one, so they answer as empty.
// Sources and targets written in managed code are reached through their delegators: the core
// reads, seeks and writes through the managed object's members; only counts cross, so what such
// a source gives reads as zero bytes.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>What the core reads from any compressed source; the state of each source kind
/// provides it.</summary>
internal interface CompressedSourceState
{
    /// <summary>Reads up to num_bytes into buf at offset; answers how many were read.</summary>
    int Read(byte[] buf, int offset, int num_bytes);

    /// <summary>Moves to offset from the source's start; false where it cannot.</summary>
    bool Seek(long offset);

    /// <summary>The position from the source's start, or -1 where it has none.</summary>
    long GetPos();
}

/// <summary>What the core writes to any compressed target; the state of each target kind
/// provides it.</summary>
internal interface CompressedTargetState
{
    bool Write(byte[] buf, int offset, int num_bytes);
}

/// <summary>State of a jp2_family_src: the file it opened and that file's bytes.</summary>
internal sealed class FamilySrcState
{
    internal string path;
    internal byte[] data;
}

/// <summary>A JP2 box header as it lies in the file.</summary>
internal struct Jp2Box
{
    internal uint type;
    /// <summary>Position of the header's first byte.</summary>
    internal long start;
    /// <summary>Position of the contents' first byte.</summary>
    internal long contents;
    /// <summary>Position one past the box's last byte.</summary>
    internal long end;
}

/// <summary>Reads JP2 box headers: LBox and TBox (big-endian), then XLBox when LBox is 1;
/// LBox 0 runs to the end of the enclosing space.</summary>
internal static class Jp2Boxes
{
    internal static bool ReadHeader(byte[] data, long pos, long limit, out Jp2Box box)
    {
        box = default(Jp2Box);
        if (pos + 8 > limit)
            return false;
        long length = ReadUInt32(data, pos);
        box.type = ReadUInt32(data, pos + 4);
        box.start = pos;
        box.contents = pos + 8;
        if (length == 1)
        {
            if (pos + 16 > limit)
                return false;
            length = (long)BinaryPrimitives.ReadUInt64BigEndian(data.AsSpan((int)pos + 8));
            box.contents = pos + 16;
        }
        box.end = (length == 0) ? limit : pos + length;
        return box.end >= box.contents;
    }

    /// <summary>The boxes that lie one after another in [start, end).</summary>
    internal static IEnumerable<Jp2Box> Children(byte[] data, long start, long end)
    {
        Jp2Box box;
        for (long pos = start; ReadHeader(data, pos, end, out box); pos = box.end)
        {
            yield return box;
            if (box.end >= end)
                break;
        }
    }

    internal static uint ReadUInt32(byte[] data, long pos)
    {
        return BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan((int)pos));
    }

    internal static ushort ReadUInt16(byte[] data, long pos)
    {
        return BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan((int)pos));
    }

    /// <summary>The box type of a four-character code, e.g. "jp2c".</summary>
    internal static uint Type(string code)
    {
        return ((uint)code[0] << 24) | ((uint)code[1] << 16) | ((uint)code[2] << 8) | code[3];
    }

    /// <summary>The first complete box of the type in [start, end), if any.</summary>
    internal static bool Find(byte[] data, long start, long end, string code, out Jp2Box found)
    {
        foreach (Jp2Box box in Children(data, start, end))
            if (box.type == Type(code) && box.end <= end)
            {
                found = box;
                return true;
            }
        found = default(Jp2Box);
        return false;
    }
}

/// <summary>State of a jp2_input_box (and jpx_input_box): the box it is open on and the read
/// position within its contents.</summary>
internal class InputBoxState : CompressedSourceState
{
    internal FamilySrcState src;
    internal Jp2Box box;
    internal long pos;

    /// <summary>Opens on a box of src (other areas call this to hand out a box).</summary>
    internal void Open(FamilySrcState src, Jp2Box box)
    {
        this.src = src;
        this.box = box;
        pos = box.contents;
    }

    public int Read(byte[] buf, int offset, int num_bytes)
    {
        if (src == null)
            return 0;
        int n = (int)Math.Max(0, Math.Min(num_bytes, Math.Min(box.end, src.data.Length) - pos));
        Array.Copy(src.data, pos, buf, offset, n);
        pos += n;
        return n;
    }

    /// <summary>Seeks within the box's contents, stopping at their ends.</summary>
    public bool Seek(long offset)
    {
        if (src == null)
            return false;
        pos = box.contents + Math.Max(0, Math.Min(offset, box.end - box.contents));
        return true;
    }

    public long GetPos()
    {
        return (src == null) ? -1 : pos - box.contents;
    }
}

/// <summary>State of a compressed source written in managed code: reads, seeks and positions go
/// to the managed object through the delegator; its slot is released with the state.</summary>
internal sealed unsafe class NonnativeSourceState : CompressedSourceState, IDisposable
{
    internal _aux_delegator__miremex_compressed_source_nonnative* delegator;

    /// <summary>The managed object tells how many bytes it read; they read as zero bytes.</summary>
    public int Read(byte[] buf, int offset, int num_bytes)
    {
        int n = Math.Clamp(Module1.NonnativeSourceRead(delegator, num_bytes), 0, num_bytes);
        Array.Clear(buf, offset, n);
        return n;
    }

    public bool Seek(long offset)
    {
        return Module1.NonnativeSourceSeek(delegator, offset);
    }

    public long GetPos()
    {
        return Module1.NonnativeSourceGetPosition(delegator);
    }

    public void Dispose()
    {
        Module1.ReleaseCompressedSourceSlot(&delegator->slot);
    }
}

/// <summary>State of a compressed target written in managed code: each write is told to the
/// managed object's post_write; a false answer is a failed write.</summary>
internal sealed unsafe class NonnativeTargetState : CompressedTargetState, IDisposable
{
    internal _aux_delegator__miremex_compressed_target_nonnative* delegator;

    public bool Write(byte[] buf, int offset, int num_bytes)
    {
        if (!Module1.NonnativeTargetWrite(delegator, num_bytes))
            throw new IOException("post_write: the target refused " + num_bytes + " bytes");
        return true;
    }

    public void Dispose()
    {
        Module1.ReleaseCompressedTargetSlot(&delegator->slot);
    }
}

/// <summary>State of a jp2_source: an input box that, once read_header has run, is open on the
/// codestream box and knows the image-header and colour boxes.</summary>
internal sealed class Jp2SourceState : InputBoxState
{
    internal int width, height, num_components, bit_depth;
    /// <summary>Enumerated colour space of the colr box; 0 when it gives none.</summary>
    internal uint colour_space;
}

/// <summary>State of a jp2_family_tgt: where its bytes go (an indirect target) or, when
/// simulated, only how many there have been.</summary>
internal sealed class FamilyTgtState : CompressedTargetState
{
    internal long pos;
    internal CompressedTargetState indirect;

    public bool Write(byte[] buf, int offset, int num_bytes)
    {
        if (indirect != null && !indirect.Write(buf, offset, num_bytes))
            return false;
        pos += num_bytes;
        return true;
    }
}

/// <summary>State of a jp2_output_box: contents are kept until the box closes (then header and
/// contents go to the parent), or, with a rubber length, go straight on after an LBox 0 header.
/// Deleting an open box closes it.</summary>
internal class OutputBoxState : CompressedTargetState, IDisposable
{
    internal CompressedTargetState parent;
    internal uint type;
    internal bool rubber;
    internal long length;
    internal MemoryStream contents = new MemoryStream();

    internal void Open(CompressedTargetState parent, uint type, bool rubber_length)
    {
        this.parent = parent;
        this.type = type;
        rubber = false;
        length = 0;
        contents.SetLength(0);
        if (rubber_length)
            SetRubber();
    }

    internal int HeaderLength
    {
        get { return (rubber || length + 8 <= uint.MaxValue) ? 8 : 16; }
    }

    internal void SetRubber()
    {
        if (parent == null || rubber)
            return;
        rubber = true;
        WriteHeader(0);
        parent.Write(contents.GetBuffer(), 0, (int)contents.Length);
        contents.SetLength(0);
    }

    private void WriteHeader(long lbox)
    {
        byte[] header = new byte[lbox > uint.MaxValue ? 16 : 8];
        BinaryPrimitives.WriteUInt32BigEndian(header, header.Length == 16 ? 1 : (uint)lbox);
        BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(4), type);
        if (header.Length == 16)
            BinaryPrimitives.WriteUInt64BigEndian(header.AsSpan(8), (ulong)lbox);
        parent.Write(header, 0, header.Length);
    }

    public bool Write(byte[] buf, int offset, int num_bytes)
    {
        if (parent == null)
            return false;
        length += num_bytes;
        if (rubber)
            return parent.Write(buf, offset, num_bytes);
        contents.Write(buf, offset, num_bytes);
        return true;
    }

    internal bool Write(params byte[] bytes)
    {
        return Write(bytes, 0, bytes.Length);
    }

    internal bool WriteUInt32(uint value)
    {
        byte[] b = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(b, value);
        return Write(b);
    }

    internal bool WriteUInt16(ushort value)
    {
        return Write((byte)(value >> 8), (byte)value);
    }

    internal void Close()
    {
        if (parent == null)
            return;
        if (!rubber)
        {
            WriteHeader(HeaderLength + length);
            parent.Write(contents.GetBuffer(), 0, (int)contents.Length);
        }
        parent = null;
    }

    public void Dispose()
    {
        Close();
    }
}

/// <summary>State of a jp2_target: the family target (or super-box) its header boxes go to,
/// and the image dimensions those carry.</summary>
internal sealed class Jp2TargetState : OutputBoxState
{
    internal CompressedTargetState tgt;
    internal int width, height, num_components, bit_depth;
}

/// <summary>State of a jpx_source: the codestream ids of each compositing layer.</summary>
internal sealed class JpxSourceState
{
    internal List<int[]> layers = new List<int[]>();
}

internal static unsafe partial class MiremexNative
{
    internal static miremex_compressed_source_nonnative* miremex_compressed_source_nonnative_construct(_aux_delegator__miremex_compressed_source_nonnative* d)
    {
        NativeHeap.SetState(d, new NonnativeSourceState { delegator = d });
        return &d->native;
    }

    internal static miremex_compressed_target_nonnative* miremex_compressed_target_nonnative_construct(_aux_delegator__miremex_compressed_target_nonnative* d)
    {
        NativeHeap.SetState(d, new NonnativeTargetState { delegator = d });
        return &d->native;
    }

    internal static bool miremex_compressed_source_seek(miremex_compressed_source* p, long offset)
    {
        CompressedSourceState s = NativeHeap.Find<CompressedSourceState>(p);
        return s != null && s.Seek(offset);
    }

    internal static long miremex_compressed_source_get_pos(miremex_compressed_source* p)
    {
        CompressedSourceState s = NativeHeap.Find<CompressedSourceState>(p);
        return (s == null) ? -1 : s.GetPos();
    }

    internal static jp2_family_src* jp2_family_src_construct(jp2_family_src* p)
    {
        return p;
    }

    /// <summary>Reads the whole file; a missing file throws.</summary>
    internal static void jp2_family_src_open(jp2_family_src* p, sbyte* fname, bool allow_seeks)
    {
        string path = Marshal.PtrToStringAnsi((IntPtr)fname);
        NativeHeap.SetState(p, new FamilySrcState { path = path, data = File.ReadAllBytes(path) });
    }

    /// <summary>True when the top-level boxes run exactly to the end of the file.</summary>
    internal static bool jp2_family_src_is_top_level_complete(jp2_family_src* p)
    {
        FamilySrcState src = NativeHeap.Find<FamilySrcState>(p);
        if (src == null)
            return false;
        long end = 0;
        foreach (Jp2Box box in Jp2Boxes.Children(src.data, 0, src.data.Length))
            end = box.end;
        return end == src.data.Length;
    }

    internal static jp2_locator* jp2_locator_construct(jp2_locator* p)
    {
        return p;
    }

    /// <summary>A null locator points at no particular box: opening there opens the first.</summary>
    internal static bool jp2_locator_is_null(jp2_locator* p)
    {
        return p->file_pos == 0;
    }

    internal static jp2_input_box* jp2_input_box_construct(jp2_input_box* p)
    {
        NativeHeap.SetState(p, new InputBoxState());
        return p;
    }

    internal static jp2_source* jp2_source_construct(jp2_source* p)
    {
        NativeHeap.SetState(p, new Jp2SourceState());
        return p;
    }

    /// <summary>Opens the box whose header lies at the locator; a JP2 source opens only on a
    /// signature box.</summary>
    internal static bool jp2_input_box_open(jp2_input_box* p, jp2_family_src* src, jp2_locator* locator)
    {
        InputBoxState state = NativeHeap.Find<InputBoxState>(p);
        FamilySrcState family = (src == null) ? null : NativeHeap.Find<FamilySrcState>(src);
        if (family == null)
            throw new InvalidOperationException("jp2_input_box::open: the family source is not open");
        Jp2Box box;
        long pos = (locator == null) ? 0 : locator->file_pos;
        if (!Jp2Boxes.ReadHeader(family.data, pos, family.data.Length, out box)
            || (state is Jp2SourceState && box.type != Jp2Boxes.Type("jP  ")))
            return false;
        state.Open(family, box);
        return true;
    }

    /// <summary>Re-opens the box on the contents of the file's codestream_id'th codestream box.</summary>
    internal static bool jp2_input_box_set_codestream_scope(jp2_input_box* p, long codestream_id, bool need_main_header)
    {
        InputBoxState state = NativeHeap.Find<InputBoxState>(p);
        if (state.src == null)
            return false;
        long n = 0;
        foreach (Jp2Box box in Jp2Boxes.Children(state.src.data, 0, state.src.data.Length))
            if (box.type == Jp2Boxes.Type("jp2c") && n++ == codestream_id)
            {
                state.Open(state.src, box);
                return true;
            }
        return false;
    }

    internal static jp2_family_tgt* jp2_family_tgt_construct(jp2_family_tgt* p)
    {
        return p;
    }

    internal static void jp2_family_tgt_open(jp2_family_tgt* p, long simulated_start_pos)
    {
        NativeHeap.SetState(p, new FamilyTgtState { pos = simulated_start_pos });
    }

    internal static void jp2_family_tgt_open(jp2_family_tgt* p, miremex_compressed_target* indirect)
    {
        CompressedTargetState target = (indirect == null) ? null : NativeHeap.Find<CompressedTargetState>(indirect);
        if (target == null)
            throw new InvalidOperationException("jp2_family_tgt::open: the target cannot be written to");
        NativeHeap.SetState(p, new FamilyTgtState { indirect = target });
    }

    internal static void jp2_family_tgt_close(jp2_family_tgt* p)
    {
        NativeHeap.Drop(p);
    }

    internal static jp2_output_box* jp2_output_box_construct(jp2_output_box* p)
    {
        NativeHeap.SetState(p, new OutputBoxState());
        return p;
    }

    internal static jp2_target* jp2_target_construct(jp2_target* p)
    {
        NativeHeap.SetState(p, new Jp2TargetState());
        return p;
    }

    /// <summary>Opens the box inside parent; a JP2 target only takes parent as the place its
    /// header and codestream boxes go.</summary>
    private static void OutputBoxOpen(jp2_output_box* p, CompressedTargetState parent, long box_type, bool rubber_length)
    {
        if (parent == null)
            throw new InvalidOperationException("jp2_output_box::open: nothing open to write the box into");
        OutputBoxState state = NativeHeap.Find<OutputBoxState>(p);
        if (state is Jp2TargetState target)
            target.tgt = parent;
        else
            state.Open(parent, (uint)box_type, rubber_length);
    }

    internal static void jp2_output_box_open(jp2_output_box* p, jp2_output_box* super_box, long box_type, bool rubber_length)
    {
        OutputBoxOpen(p, (super_box == null) ? null : NativeHeap.Find<OutputBoxState>(super_box), box_type, rubber_length);
    }

    internal static void jp2_output_box_open(jp2_output_box* p, jp2_family_tgt* tgt, long box_type, bool rubber_length)
    {
        OutputBoxOpen(p, (tgt == null) ? null : NativeHeap.Find<FamilyTgtState>(tgt), box_type, rubber_length);
    }

    /// <summary>Closes the box and opens the next one in the same place.</summary>
    internal static void jp2_output_box_open_next(jp2_output_box* p, long box_type, bool rubber_length)
    {
        OutputBoxState state = NativeHeap.Find<OutputBoxState>(p);
        CompressedTargetState parent = state.parent;
        state.Close();
        OutputBoxOpen(p, parent, box_type, rubber_length);
    }

    internal static jpx_roi* jpx_roi_construct(jpx_roi* p)
    {
        return p;
    }

    internal static jpx_source* jpx_source_construct(jpx_source* p)
    {
        NativeHeap.SetState(p, new JpxSourceState());
        return p;
    }

    internal static jp2_family_src* jpx_source_get_ultimate_src(jpx_source* p)
    {
        return p->ultimate_src;
    }

    internal static int jpx_source_get_num_layer_codestreams(jpx_source* p, int which_layer)
    {
        List<int[]> layers = NativeHeap.Find<JpxSourceState>(p).layers;
        return (which_layer >= 0 && which_layer < layers.Count) ? layers[which_layer].Length : 0;
    }

    internal static int jpx_source_get_layer_codestream_id(jpx_source* p, int which_layer, int which_stream)
    {
        if (which_stream < 0 || which_stream >= jpx_source_get_num_layer_codestreams(p, which_layer))
            return -1;
        return NativeHeap.Find<JpxSourceState>(p).layers[which_layer][which_stream];
    }

    internal static jpx_target* jpx_target_construct(jpx_target* p)
    {
        return p;
    }

    /// <summary>The box whose contents must be written next; none for a target never opened.</summary>
    internal static jp2_output_box* jpx_target_write_headers(jpx_target* p, void* image_dims, void* layer_dims, int codestream_threshold)
    {
        return p->pending_box;
    }

    internal static jp2_output_box* jpx_target_write_metadata(jpx_target* p, void* i_param, void* addr_param)
    {
        return p->pending_box;
    }

    internal static miremex_channel_mapping* miremex_channel_mapping_construct(miremex_channel_mapping* p)
    {
        return p;
    }

    internal static void miremex_channel_mapping_clear(miremex_channel_mapping* p)
    {
        *p = default(miremex_channel_mapping);
    }

    /// <summary>One channel per colour of the colr box's colour space (one per component when
    /// it names none), plus an alpha channel for a further component unless ignore_alpha.</summary>
    internal static bool miremex_channel_mapping_configure(miremex_channel_mapping* p, jp2_source* jp2_in, bool ignore_alpha)
    {
        Jp2SourceState src = (jp2_in == null) ? null : NativeHeap.Find<Jp2SourceState>(jp2_in);
        if (src == null || src.num_components == 0)
            return false;
        uint cs = src.colour_space;
        int colours = Math.Min(src.num_components, (cs == 17) ? 1 : (cs == 16 || cs == 18) ? 3 : src.num_components);
        miremex_channel_mapping_clear(p);
        p->num_colour_channels = colours;
        p->num_channels = (ignore_alpha || colours == src.num_components) ? colours : colours + 1;
        return true;
    }

    internal static void miremex_channel_mapping_set_num_channels(miremex_channel_mapping* p, int num)
    {
        p->num_channels = num;
        p->num_colour_channels = Math.Min(p->num_colour_channels, num);
    }
}

partial class Module1
{
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool LocatorExists(jp2_locator* _n)
    {
        return !MiremexNative.jp2_locator_is_null(_n);
    }

    unsafe internal static long InputBoxGetBoxBytes(jp2_input_box* _n)
    {
        InputBoxState state = NativeHeap.Find<InputBoxState>(_n);
        return (state.src == null) ? 0 : state.box.end - state.box.start;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool InputBoxIsComplete(jp2_input_box* _n)
    {
        InputBoxState state = NativeHeap.Find<InputBoxState>(_n);
        return state.src != null && state.box.end <= state.src.data.Length;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ReadBoxUnsignedDword(jp2_input_box* _n, uint* dword)
    {
        byte[] b = new byte[4];
        if (NativeHeap.Find<InputBoxState>(_n).Read(b, 0, 4) < 4)
            return false;
        *dword = BinaryPrimitives.ReadUInt32BigEndian(b);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ReadBoxUnsignedWord(jp2_input_box* _n, ushort* word)
    {
        byte[] b = new byte[2];
        if (NativeHeap.Find<InputBoxState>(_n).Read(b, 0, 2) < 2)
            return false;
        *word = BinaryPrimitives.ReadUInt16BigEndian(b);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool WriteBoxUnsignedDword(jp2_output_box* _n, uint dword)
    {
        return NativeHeap.Find<OutputBoxState>(_n).WriteUInt32(dword);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool WriteBoxUnsignedWord(jp2_output_box* _n, ushort word)
    {
        return NativeHeap.Find<OutputBoxState>(_n).WriteUInt16(word);
    }

    unsafe internal static long OutputBoxGetBoxLength(jp2_output_box* _n)
    {
        OutputBoxState state = NativeHeap.Find<OutputBoxState>(_n);
        return state.HeaderLength + state.length;
    }

    unsafe internal static int OutputBoxGetHeaderLength(jp2_output_box* _n)
    {
        return NativeHeap.Find<OutputBoxState>(_n).HeaderLength;
    }

    unsafe internal static void OutputBoxSetRubberLength(jp2_output_box* _n)
    {
        NativeHeap.Find<OutputBoxState>(_n).SetRubber();
    }

    /// <summary>read_header: checks the signature and file-type boxes, reads the image-header
    /// and colour boxes of jp2h and opens the source on the codestream box. False when any of
    /// them is missing or incomplete; true, changing nothing, once the header is in.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool bnk(jp2_source* _n)
    {
        Jp2SourceState s = NativeHeap.Find<Jp2SourceState>(_n);
        if (s.src == null)
            return false;
        if (s.box.type == Jp2Boxes.Type("jp2c") && s.num_components > 0)
            return true;
        byte[] d = s.src.data;
        Jp2Box ftyp, jp2h, ihdr, colr, jp2c;
        if (s.box.end > d.Length || s.box.end - s.box.contents != 4 || Jp2Boxes.ReadUInt32(d, s.box.contents) != 0x0D0A870A
            || !Jp2Boxes.Find(d, s.box.end, d.Length, "ftyp", out ftyp) || !Jp2Boxes.Find(d, s.box.end, d.Length, "jp2h", out jp2h)
            || !Jp2Boxes.Find(d, jp2h.contents, jp2h.end, "ihdr", out ihdr) || ihdr.end - ihdr.contents < 14
            || !Jp2Boxes.Find(d, s.box.end, d.Length, "jp2c", out jp2c))
            return false;
        bool jp2 = false;
        for (long pos = ftyp.contents; pos + 4 <= ftyp.end; pos += (pos == ftyp.contents) ? 8 : 4)
            jp2 |= Jp2Boxes.ReadUInt32(d, pos) == Jp2Boxes.Type("jp2 ");
        if (!jp2)
            return false;
        s.height = (int)Jp2Boxes.ReadUInt32(d, ihdr.contents);
        s.width = (int)Jp2Boxes.ReadUInt32(d, ihdr.contents + 4);
        s.num_components = Jp2Boxes.ReadUInt16(d, ihdr.contents + 8);
        s.bit_depth = (d[ihdr.contents + 10] & 0x7F) + 1;
        bool enumerated = Jp2Boxes.Find(d, jp2h.contents, jp2h.end, "colr", out colr) && colr.end - colr.contents >= 7 && d[colr.contents] == 1;
        s.colour_space = enumerated ? Jp2Boxes.ReadUInt32(d, colr.contents + 3) : 0;
        s.Open(s.src, jp2c);
        return true;
    }

    /// <summary>write_header: signature, file-type and header (image-header, colour) boxes.</summary>
    unsafe internal static void byr(jp2_target* _n)
    {
        Jp2TargetState t = NativeHeap.Find<Jp2TargetState>(_n);
        if (t.tgt == null)
            throw new InvalidOperationException("jp2_target::write_header: the target is not open");
        OutputBoxState box = new OutputBoxState(), sub = new OutputBoxState();
        box.Open(t.tgt, Jp2Boxes.Type("jP  "), false);
        box.WriteUInt32(0x0D0A870A);
        box.Close();
        box.Open(t.tgt, Jp2Boxes.Type("ftyp"), false);
        box.WriteUInt32(Jp2Boxes.Type("jp2 "));
        box.WriteUInt32(0);
        box.WriteUInt32(Jp2Boxes.Type("jp2 "));
        box.Close();
        box.Open(t.tgt, Jp2Boxes.Type("jp2h"), false);
        sub.Open(box, Jp2Boxes.Type("ihdr"), false);
        sub.WriteUInt32((uint)t.height);
        sub.WriteUInt32((uint)t.width);
        sub.WriteUInt16((ushort)t.num_components);
        sub.Write((byte)(t.bit_depth - 1), 7, 0, 0);
        sub.Close();
        sub.Open(box, Jp2Boxes.Type("colr"), false);
        sub.Write(1, 0, 0);
        sub.WriteUInt32((t.num_components >= 3) ? 16u : 17u);
        sub.Close();
        box.Close();
    }

    /// <summary>open_codestream: opens the target itself as the codestream box.</summary>
    unsafe internal static void bys(jp2_target* _n, bool rubber_length)
    {
        Jp2TargetState t = NativeHeap.Find<Jp2TargetState>(_n);
        if (t.tgt == null)
            throw new InvalidOperationException("jp2_target::open_codestream: the target is not open");
        t.Open(t.tgt, Jp2Boxes.Type("jp2c"), rubber_length);
    }
}

public struct jp2_family_src
{
}

public struct jp2_threadsafe_family_src
{
}

public struct jp2_family_tgt
{
}

public struct jp2_locator
{
    public long file_pos;
}

public struct jp2_input_box
{
}

public struct jpx_input_box
{
}

public struct jp2_output_box
{
}

public struct jp2_source
{
}

public struct jp2_target
{
}

public unsafe struct jpx_source
{
    public jp2_family_src* ultimate_src;
}

public unsafe struct jpx_target
{
    public jp2_output_box* pending_box;
}

public struct jpx_roi
{
}

public struct jpx_frame_expander
{
    public byte has_non_covering_members;
}

public struct miremex_channel_mapping
{
    public int num_channels;
    public int num_colour_channels;
}

public struct miremex_compressed_source
{
}

public struct miremex_compressed_source_nonnative
{
}

public struct miremex_compressed_target
{
}

public struct miremex_compressed_target_nonnative
{
}

public struct miremex_simple_file_source
{
}

public struct miremex_simple_file_target
{
}

public struct miremex_compressed_video_source
{
}

public struct miremex_compressed_video_target
{
}

public struct miremex_simple_video_source
{
}

public struct miremex_simple_video_target
{
}

public struct jp2_dimensions
{
    public long handle;
}

public struct jp2_palette
{
    public long handle;
}

public struct jp2_channels
{
    public long handle;
}

public struct jp2_resolution
{
    public long handle;
}

public struct jp2_colour
{
    public long handle;
}

public struct jp2_data_references
{
    public long handle;
}

public struct jpx_fragment_list
{
    public long handle;
}

public struct jpx_compatibility
{
    public long handle;
}

public struct jpx_composition
{
    public long handle;
}

public struct jpx_codestream_source
{
    public long handle;
}

public struct jpx_codestream_target
{
    public long handle;
}

public struct jpx_layer_source
{
    public long handle;
}

public struct jpx_layer_target
{
    public long handle;
}

public struct jpx_metanode
{
    public long handle;
}

public struct jpx_meta_manager
{
    public long handle;
}
