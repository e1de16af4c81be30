// Stand-in for the native core's rectangles, points, range sets and JPIP windows.
// Rectangles, points and range sets are computed for real; windows are a plain stand-in that
// keeps region, resolution, metadata requests and context expansions and answers from them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Windows and range sets keep their lists in managed state found through NativeHeap by pointer,
/// while region and resolution sit in the native struct itself. Range sets stay sorted and merged
/// after every add, so membership and containment scan whole intervals; adjacency counts, so [1,3]
/// then [4,6] become [1,6]. A flip moves a span starting at p with length size to start at
/// 1-p-size, so pos 0 and size 24 become pos -23. aqa transposes first so that it undoes aqb.
/// Window equality needs equal region and resolution and metadata requests contained both ways.
/// </summary>
public struct miremex_coords
{
    public int y;
    public int x;
}

public struct miremex_dims
{
    public miremex_coords pos;
    public miremex_coords size;
}

public struct miremex_range_set
{
}

public struct miremex_sampled_range
{
    public int from;
}

public struct miremex_metareq
{
    public int box_type;
    public int qualifier;
    public bool priority;
    public bool recurse;
    public int byte_limit;
    public int max_depth;
    public long root_bin_id;
}

/// <summary>Plain fields of a window (within the 152 bytes the wrapper allocates): the wrapper
/// reads region at offset 0 and resolution at offset 16.</summary>
public struct miremex_window
{
    public miremex_dims region;
    public miremex_coords resolution;
}

public struct miremex_window_prefs
{
}

public enum jp2_colour_space
{
    JP2_sRGB_SPACE
}

/// <summary>Members of a range set: sorted, merged, inclusive [from, to] intervals.</summary>
internal sealed class RangeSetState
{
    internal List<(int from, int to)> ranges = new List<(int from, int to)>();
}

/// <summary>A window's lists: metadata requests and the range sets of its context expansions.</summary>
internal sealed class WindowState : IDisposable
{
    internal readonly List<miremex_metareq> metareqs = new List<miremex_metareq>();
    internal readonly List<IntPtr> expansions = new List<IntPtr>();

    public unsafe void Dispose()
    {
        foreach (IntPtr e in expansions)
            Module1.delete((void*)e);
        expansions.Clear();
    }
}

internal static unsafe partial class MiremexNative
{
    internal static void miremex_coords_to_apparent(miremex_coords* c, bool transp, bool vflip, bool hflip)
    {
        if (vflip) c->y = -c->y;
        if (hflip) c->x = -c->x;
        if (transp) (c->y, c->x) = (c->x, c->y);
    }

    internal static void miremex_coords_from_apparent(miremex_coords* c, bool transp, bool vflip, bool hflip)
    {
        if (transp) (c->y, c->x) = (c->x, c->y);
        if (vflip) c->y = -c->y;
        if (hflip) c->x = -c->x;
    }
}

partial class Module1
{
    // Rectangles and points.
    internal static unsafe bool apw(miremex_dims* a, miremex_dims* b)
    {
        return Math.Max(a->pos.y, b->pos.y) < Math.Min(a->pos.y + a->size.y, b->pos.y + b->size.y)
            && Math.Max(a->pos.x, b->pos.x) < Math.Min(a->pos.x + a->size.x, b->pos.x + b->size.x);
    }

    internal static unsafe bool CompareDims(miremex_dims* a, miremex_dims* b)
    {
        return a->pos.y == b->pos.y && a->pos.x == b->pos.x && a->size.y == b->size.y && a->size.x == b->size.x;
    }

    internal static unsafe bool apy(miremex_dims* a, miremex_dims* b) { return CompareDims(a, b); }

    // A flip mirrors the rectangle's samples about 0 (sample p goes to -p); a transposition swaps
    // the two coordinates. from_apparent undoes to_apparent with the same flags.
    internal static unsafe void aqb(miremex_dims* d, bool transp, bool vflip, bool hflip)
    {
        if (vflip) d->pos.y = 1 - d->pos.y - d->size.y;
        if (hflip) d->pos.x = 1 - d->pos.x - d->size.x;
        if (transp) { (d->pos.y, d->pos.x) = (d->pos.x, d->pos.y); (d->size.y, d->size.x) = (d->size.x, d->size.y); }
    }

    internal static unsafe void aqa(miremex_dims* d, bool transp, bool vflip, bool hflip)
    {
        if (transp) { (d->pos.y, d->pos.x) = (d->pos.x, d->pos.y); (d->size.y, d->size.x) = (d->size.x, d->size.y); }
        if (vflip) d->pos.y = 1 - d->pos.y - d->size.y;
        if (hflip) d->pos.x = 1 - d->pos.x - d->size.x;
    }

    // Range sets.
    internal static unsafe void ayc(miremex_range_set* s, int from, int to)
    {
        List<(int from, int to)> r = NativeHeap.State<RangeSetState>(s).ranges;
        r.Add((from, to));
        r.Sort();
        for (int i = 1; i < r.Count; i++)
            if ((long)r[i].from <= (long)r[i - 1].to + 1)
            {
                r[i - 1] = (r[i - 1].from, Math.Max(r[i - 1].to, r[i].to));
                r.RemoveAt(i--);
            }
    }

    internal static unsafe void ayc(miremex_range_set* s, int val) { ayc(s, val, val); }

    internal static unsafe bool ayg(miremex_range_set* s, int index)
    {
        return NativeHeap.State<RangeSetState>(s).ranges.Exists(r => r.from <= index && index <= r.to);
    }

    /// <summary>True if every member of rhs is a member of s; with the flag an empty set counts
    /// as the set {0}.</summary>
    internal static unsafe bool RangeSetContains(miremex_range_set* s, miremex_range_set* rhs, bool empty_set_defaults_to_zero)
    {
        List<(int from, int to)> a = NativeHeap.State<RangeSetState>(s).ranges, b = NativeHeap.State<RangeSetState>(rhs).ranges;
        List<(int from, int to)> zero = new List<(int from, int to)> { (0, 0) };
        if (empty_set_defaults_to_zero && a.Count == 0) a = zero;
        if (empty_set_defaults_to_zero && b.Count == 0) b = zero;
        return b.TrueForAll(rb => a.Exists(ra => ra.from <= rb.from && rb.to <= ra.to));
    }

    internal static unsafe bool bze(miremex_range_set* s, miremex_range_set* rhs, bool empty_set_defaults_to_zero)
    {
        return RangeSetContains(s, rhs, empty_set_defaults_to_zero);
    }

    internal static unsafe void bzd(miremex_range_set* s, miremex_range_set* src)
    {
        NativeHeap.State<RangeSetState>(s).ranges = new List<(int from, int to)>(NativeHeap.State<RangeSetState>(src).ranges);
    }

    internal static unsafe void DestroyRangeSet(miremex_range_set* s) { NativeHeap.Drop(s); }

    internal static unsafe void bzc(miremex_range_set* s) { DestroyRangeSet(s); }

    internal static unsafe miremex_sampled_range* axl(miremex_sampled_range* r) { return r; }

    // Metadata requests.
    internal static unsafe bool CompareMetareq(miremex_metareq* a, miremex_metareq* b)
    {
        return a->box_type == b->box_type && a->qualifier == b->qualifier && a->priority == b->priority && a->recurse == b->recurse
            && a->byte_limit == b->byte_limit && a->max_depth == b->max_depth && a->root_bin_id == b->root_bin_id;
    }

    internal static unsafe bool ayh(miremex_metareq* a, miremex_metareq* b) { return CompareMetareq(a, b); }

    // Windows.
    internal static unsafe miremex_window* WindowConstruct(miremex_window* w) { return w; }

    internal static unsafe void DestroyWindow(miremex_window* w) { NativeHeap.Drop(w); }

    internal static unsafe void WindowDestruct(miremex_window* w) { DestroyWindow(w); }

    internal static unsafe void WindowInit(miremex_window* w)
    {
        *w = default;
        NativeHeap.Drop(w);
    }

    internal static unsafe bool WindowIsEmpty(miremex_window* w)
    {
        return (w->region.size.y <= 0 || w->region.size.x <= 0) && NativeHeap.State<WindowState>(w).metareqs.Count == 0;
    }

    internal static unsafe void WindowCopyFrom(miremex_window* dst, miremex_window* src, bool copy_expansions)
    {
        if (dst == src)
            return;
        *dst = *src;
        WindowState d = NativeHeap.State<WindowState>(dst), s = NativeHeap.State<WindowState>(src);
        d.metareqs.Clear();
        d.metareqs.AddRange(s.metareqs);
        if (!copy_expansions)
            return;
        d.Dispose();
        for (int i = 0; i < s.expansions.Count; i++)
            bzd(WindowCreateContextExpansion(dst, i), (miremex_range_set*)s.expansions[i]);
    }

    internal static unsafe bool WindowEquals(miremex_window* a, miremex_window* b)
    {
        return CompareDims(&a->region, &b->region) && a->resolution.y == b->resolution.y && a->resolution.x == b->resolution.x
            && WindowMetareqContains(a, b) && WindowMetareqContains(b, a);
    }

    internal static unsafe bool WindowContains(miremex_window* a, miremex_window* b)
    {
        miremex_dims r = a->region, q = b->region;
        return a->resolution.y == b->resolution.y && a->resolution.x == b->resolution.x
            && q.pos.y >= r.pos.y && q.pos.x >= r.pos.x && q.pos.y + q.size.y <= r.pos.y + r.size.y
            && q.pos.x + q.size.x <= r.pos.x + r.size.x && WindowMetareqContains(a, b);
    }

    internal static unsafe bool WindowMetareqContains(miremex_window* a, miremex_window* b)
    {
        List<miremex_metareq> mine = NativeHeap.State<WindowState>(a).metareqs, theirs = NativeHeap.State<WindowState>(b).metareqs;
        for (int i = 0; i < theirs.Count; i++)
        {
            miremex_metareq q = theirs[i];
            bool found = false;
            for (int j = 0; j < mine.Count && !found; j++)
            {
                miremex_metareq m = mine[j];
                found = CompareMetareq(&m, &q);
            }
            if (!found)
                return false;
        }
        return true;
    }

    internal static unsafe void WindowInitMetareq(miremex_window* w) { NativeHeap.State<WindowState>(w).metareqs.Clear(); }

    internal static unsafe void WindowAddMetareq(miremex_window* w, uint box_type, int qualifier, bool priority, int byte_limit, bool recurse, long root_bin_id, int max_depth)
    {
        NativeHeap.State<WindowState>(w).metareqs.Add(new miremex_metareq { box_type = (int)box_type, qualifier = qualifier, priority = priority,
            byte_limit = byte_limit, recurse = recurse, root_bin_id = root_bin_id, max_depth = max_depth });
    }

    /// <summary>The range set of context expansion `which`, made (empty) on first use; the window
    /// owns it.</summary>
    internal static unsafe miremex_range_set* WindowCreateContextExpansion(miremex_window* w, int which)
    {
        WindowState s = NativeHeap.State<WindowState>(w);
        while (s.expansions.Count <= which)
            s.expansions.Add((IntPtr)@new((ulong)sizeof(miremex_range_set)));
        return (miremex_range_set*)s.expansions[which];
    }

    // Window preferences: no preference is stored beyond what init resets, so a colour
    // description's priority follows its own precedence, then its approximation level (1 best).
    internal static unsafe void WindowPrefsInit(miremex_window_prefs* p) { *p = default; }

    internal static unsafe void DestroyWindowPrefs(miremex_window_prefs* p) { WindowPrefsInit(p); }

    internal static unsafe int WindowPrefsGetColourDescriptionPriority(miremex_window_prefs* p, jp2_colour_space space, int prec, byte approx)
    {
        return prec * 8 + (approx == 0 ? 0 : 5 - approx);
    }
}
