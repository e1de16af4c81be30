// Stand-in for the native core's MJ2 (Motion JPEG 2000) tracks. The source reads the real
// boxes of the file its family source opened: signature, file-type brand, and the movie box's
// tracks (track header, handler, video media header); a track's type is its handler type
// ('vide' for video), 0 when there is no such track. What needs MJ2 sample tables is plain: a
// video track stays on its first frame, one field a frame, and codestream n is the file's n-th
// 'jp2c' box inside 'mdat'. The video target is plain: it keeps what its setters are given.
using System;
using System.Collections.Generic;
using System.Linq;

public struct mj2_source
{
    /// <summary>The family source the file was opened on; 0 when nothing is open.</summary>
    public long handle;
}

public struct mj2_target
{
    public long handle;
}

public struct mj2_video_source
{
}

public struct mj2_video_target
{
}

public enum miremex_field_order
{
    MIREMEX_FIELDS_NONE,
    MIREMEX_FIELDS_TOP_FIRST,
    MIREMEX_FIELDS_TOP_SECOND,
    MIREMEX_FIELDS_UNKNOWN
}

/// <summary>A track of an open MJ2 source; the state of its video source block.</summary>
internal sealed class Mj2Track
{
    internal Mj2SourceState source;
    internal uint idx, handler;
    internal int width, height;
    internal short layer, graphics_mode;
    internal IntPtr video;
    internal int frame_idx, num_fields = 1;
}

/// <summary>State of an open mj2_source: the family source and the tracks of its movie box.</summary>
internal sealed unsafe class Mj2SourceState : IDisposable
{
    internal FamilySrcState src;
    internal readonly List<Mj2Track> tracks = new List<Mj2Track>();

    public void Dispose()
    {
        foreach (Mj2Track track in tracks)
            Module1.delete((void*)track.video);
        tracks.Clear();
    }
}

/// <summary>State of an mj2_video_target: what its setters were given.</summary>
internal sealed class Mj2VideoTargetState
{
    internal uint track_idx, timescale, max_frames_per_chunk;
    internal short layer, graphics_mode, op_red, op_green, op_blue;
    internal miremex_field_order field_order;
    internal long frame_period;
}

partial class Module1
{
    unsafe internal static int Mj2SourceOpen(mj2_source* _n, jp2_family_src* src, bool return_if_incompatible)
    {
        FamilySrcState fs = src == null ? null : NativeHeap.Find<FamilySrcState>(src);
        if (fs == null)
            throw new InvalidOperationException("mj2_source.open: the family source is not open.");
        byte[] data = fs.data;
        Jp2Box file = new Jp2Box { contents = 0, end = data.Length }, sig, ftyp, moov;
        bool compatible = Jp2Boxes.ReadHeader(data, 0, data.Length, out sig) && sig.type == Jp2Boxes.Type("jP  ")
            && Jp2Boxes.Find(data, file.contents, file.end, "ftyp", out ftyp) && ftyp.end - ftyp.contents >= 8
            && (Jp2Boxes.ReadUInt32(data, ftyp.contents) == Jp2Boxes.Type("mjp2")
                || Enumerable.Range(0, (int)(ftyp.end - ftyp.contents - 8) / 4)
                    .Any(i => Jp2Boxes.ReadUInt32(data, ftyp.contents + 8 + 4 * i) == Jp2Boxes.Type("mjp2")));
        if (!compatible)
        {
            if (return_if_incompatible)
                return 0;
            throw new InvalidOperationException("mj2_source.open: \"" + fs.path + "\" is not an MJ2 file (its file-type box does not list 'mjp2').");
        }
        Mj2SourceState state = new Mj2SourceState { src = fs };
        if (Jp2Boxes.Find(data, file.contents, file.end, "moov", out moov))
            foreach (Jp2Box trak in Jp2Boxes.Children(data, moov.contents, moov.end).Where(b => b.type == Jp2Boxes.Type("trak")))
            {
                Jp2Box tkhd, mdia, hdlr, minf, vmhd;
                if (!Jp2Boxes.Find(data, trak.contents, trak.end, "tkhd", out tkhd))
                    continue;
                int v1 = data[tkhd.contents] == 1 ? 12 : 0; // version 1 has 64-bit times
                Mj2Track track = new Mj2Track { source = state };
                track.idx = Jp2Boxes.ReadUInt32(data, tkhd.contents + 12 + (v1 == 0 ? 0 : 8));
                track.layer = (short)Jp2Boxes.ReadUInt16(data, tkhd.contents + 32 + v1);
                track.width = (int)(Jp2Boxes.ReadUInt32(data, tkhd.contents + 76 + v1) >> 16);
                track.height = (int)(Jp2Boxes.ReadUInt32(data, tkhd.contents + 80 + v1) >> 16);
                if (Jp2Boxes.Find(data, trak.contents, trak.end, "mdia", out mdia) && Jp2Boxes.Find(data, mdia.contents, mdia.end, "hdlr", out hdlr))
                    track.handler = Jp2Boxes.ReadUInt32(data, hdlr.contents + 8);
                if (track.handler == Jp2Boxes.Type("vide"))
                {
                    if (Jp2Boxes.Find(data, mdia.contents, mdia.end, "minf", out minf) && Jp2Boxes.Find(data, minf.contents, minf.end, "vmhd", out vmhd))
                        track.graphics_mode = (short)Jp2Boxes.ReadUInt16(data, vmhd.contents + 4);
                    track.video = (IntPtr)@new(8);
                    NativeHeap.SetState((void*)track.video, track);
                }
                state.tracks.Add(track);
            }
        NativeHeap.SetState(_n, state);
        _n->handle = (long)src;
        return 1;
    }

    unsafe internal static void Mj2SourceClose(mj2_source* _n)
    {
        NativeHeap.Drop(_n);
        ResetMj2SourceHandle(_n);
    }

    unsafe internal static jp2_family_src* Mj2SourceGetUltimateSrc(mj2_source* _n)
    {
        return (jp2_family_src*)_n->handle;
    }

    private static unsafe Mj2Track Mj2FindTrack(mj2_source* _n, uint track_idx)
    {
        Mj2SourceState state = NativeHeap.Find<Mj2SourceState>(_n);
        return state == null ? null : state.tracks.FirstOrDefault(t => t.idx == track_idx);
    }

    /// <summary>The smallest track index above prev_track_idx; 0 when there is none.</summary>
    unsafe internal static uint Mj2SourceGetNextTrack(mj2_source* _n, uint prev_track_idx)
    {
        Mj2SourceState state = NativeHeap.Find<Mj2SourceState>(_n);
        return state == null ? 0 : state.tracks.Where(t => t.idx > prev_track_idx).Select(t => t.idx).DefaultIfEmpty(0u).Min();
    }

    unsafe internal static int Mj2SourceGetTrackType(mj2_source* _n, uint track_idx)
    {
        Mj2Track track = Mj2FindTrack(_n, track_idx);
        return track == null ? 0 : (int)track.handler;
    }

    unsafe internal static mj2_video_source* Mj2SourceAccessVideoTrack(mj2_source* _n, uint track_idx)
    {
        Mj2Track track = Mj2FindTrack(_n, track_idx);
        return track == null ? null : (mj2_video_source*)track.video;
    }

    unsafe internal static uint btl(mj2_video_source* _n)
    {
        return NativeHeap.Find<Mj2Track>(_n).idx;
    }

    unsafe internal static short btm(mj2_video_source* _n)
    {
        return NativeHeap.Find<Mj2Track>(_n).layer;
    }

    unsafe internal static short btn(mj2_video_source* _n)
    {
        return NativeHeap.Find<Mj2Track>(_n).graphics_mode;
    }

    /// <summary>The codestream of a field of the current frame; -1 for no such field.</summary>
    unsafe internal static int btv(mj2_video_source* _n, int field_idx)
    {
        Mj2Track track = NativeHeap.Find<Mj2Track>(_n);
        return (field_idx < 0 || field_idx >= track.num_fields) ? -1 : track.frame_idx * track.num_fields + field_idx;
    }

    /// <summary>The 'jp2c' box holding codestream stream_idx, read from 'mdat'.</summary>
    private static unsafe bool Mj2FindStream(Mj2Track track, int stream_idx, out Jp2Box box)
    {
        byte[] data = track.source.src.data;
        box = default(Jp2Box);
        Jp2Box file = new Jp2Box { contents = 0, end = data.Length }, mdat;
        if (stream_idx < 0 || !Jp2Boxes.Find(data, file.contents, file.end, "mdat", out mdat))
            return false;
        Jp2Box[] streams = Jp2Boxes.Children(data, mdat.contents, mdat.end).Where(b => b.type == Jp2Boxes.Type("jp2c")).ToArray();
        if (stream_idx >= streams.Length)
            return false;
        box = streams[stream_idx];
        return true;
    }

    unsafe internal static bool btw(mj2_video_source* _n, int field_idx, bool need_main_header)
    {
        Jp2Box box;
        return Mj2FindStream(NativeHeap.Find<Mj2Track>(_n), btv(_n, field_idx), out box);
    }

    /// <summary>Opens input_box on the field's codestream box; answers the frame index, or -1
    /// when the codestream is not in the file.</summary>
    unsafe internal static int Mj2VideoSourceOpenStream(mj2_video_source* _n, int field_idx, jp2_input_box* input_box, miremex_thread_env* env)
    {
        Mj2Track track = NativeHeap.Find<Mj2Track>(_n);
        Jp2Box box;
        if (!Mj2FindStream(track, btv(_n, field_idx), out box))
            return -1;
        NativeHeap.State<InputBoxState>(input_box).Open(track.source.src, box);
        return track.frame_idx;
    }

    unsafe internal static uint cax(mj2_video_target* _n)
    {
        return NativeHeap.State<Mj2VideoTargetState>(_n).track_idx;
    }

    unsafe internal static void cay(mj2_video_target* _n, short layer_idx)
    {
        NativeHeap.State<Mj2VideoTargetState>(_n).layer = layer_idx;
    }

    unsafe internal static void caz(mj2_video_target* _n, short graphics_mode, short op_red, short op_green, short op_blue)
    {
        Mj2VideoTargetState state = NativeHeap.State<Mj2VideoTargetState>(_n);
        state.graphics_mode = graphics_mode;
        state.op_red = op_red;
        state.op_green = op_green;
        state.op_blue = op_blue;
    }

    unsafe internal static void cbe(mj2_video_target* _n, uint ticks_per_second)
    {
        NativeHeap.State<Mj2VideoTargetState>(_n).timescale = ticks_per_second;
    }

    unsafe internal static void cbf(mj2_video_target* _n, miremex_field_order order)
    {
        NativeHeap.State<Mj2VideoTargetState>(_n).field_order = order;
    }

    unsafe internal static void cbg(mj2_video_target* _n, uint max_frames)
    {
        NativeHeap.State<Mj2VideoTargetState>(_n).max_frames_per_chunk = max_frames;
    }

    unsafe internal static void cbh(mj2_video_target* _n, long num_ticks)
    {
        NativeHeap.State<Mj2VideoTargetState>(_n).frame_period = num_ticks;
    }
}
