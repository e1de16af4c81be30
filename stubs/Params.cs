// Plain stand-in for the native core's codestream parameter clusters and output: the
// attribute tables are out of reach, so it keeps the parameter tree (clusters in link order,
// per-tile and per-component objects and their instances, marks, finalized state) and answers
// every member from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public struct miremex_params
{
}

public struct siz_params
{
}

public struct cod_params
{
}

public struct qcd_params
{
}

public struct rgn_params
{
}

public struct poc_params
{
}

public struct org_params
{
}

public struct mcc_params
{
}

public struct mco_params
{
}

public struct mct_params
{
}

public struct ads_params
{
}

public struct atk_params
{
}

public struct crg_params
{
}

public struct dfs_params
{
}

public struct miremex_output
{
}

/// <summary>A parameter tree: its tile and component counts and its clusters in link order.</summary>
internal sealed class ParamsTree
{
    internal int tiles, comps;
    internal List<ParamsCluster> clusters = new List<ParamsCluster>();
}

/// <summary>One cluster of a tree: the instances of its object for each tile (-1: main header)
/// and component (-1: all components), at [(tile + 1) * (comps + 1) + comp + 1].</summary>
internal sealed class ParamsCluster
{
    internal string name;
    internal List<IntPtr>[] objs;
}

/// <summary>State of a miremex_params object. An object holds settings of its own (own) once the
/// caller linked it or copied into it; the objects the tree makes for the other tiles and
/// components only inherit (derived).</summary>
internal sealed unsafe class ParamsState : IDisposable
{
    internal IntPtr self;
    internal string name;
    internal ParamsTree tree;
    internal ParamsCluster cluster;
    internal int tile = -1, comp = -1, inst;
    internal bool own, marked, finalized;

    public void Dispose()
    {
        // Deleting the object a tree was started from deletes the whole tree with it.
        if (tree == null || tree.clusters[0].objs[0][0] != self)
            return;
        // (Its own state has left the table already, so it is not among the objects found.)
        List<ParamsState> others = Module1.ParamsObjects(this).Where(s => s != null).ToList();
        foreach (ParamsState s in others)
            s.tree = null;
        foreach (ParamsState s in others)
            Module1.delete((void*)s.self);
    }
}

internal static unsafe partial class MiremexNative
{
    internal static miremex_params* params_construct(miremex_params* p, sbyte* cluster_name)
    {
        ParamsState s = NativeHeap.State<ParamsState>(p);
        s.self = (IntPtr)p;
        s.name = new string(cluster_name).ToUpperInvariant();
        return p;
    }
}

partial class Module1
{
    // Marker codes of the clusters that have a marker segment (component forms: code + 1).
    static readonly Dictionary<string, int> ParamsMarkers = new Dictionary<string, int> { ["SIZ"] = 0xFF51, ["COD"] = 0xFF52, ["QCD"] = 0xFF5C, ["RGN"] = 0xFF5E, ["POC"] = 0xFF5F, ["CRG"] = 0xFF63, ["DFS"] = 0xFF72, ["ADS"] = 0xFF73, ["MCT"] = 0xFF74, ["MCC"] = 0xFF75, ["MCO"] = 0xFF77, ["ATK"] = 0xFF79 };

    unsafe static ParamsState ParamsOf(void* p)
    {
        return NativeHeap.Find<ParamsState>(p);
    }

    /// <summary>Every object of s's tree, cluster by cluster, tile by tile (s alone if unlinked).</summary>
    unsafe internal static IEnumerable<ParamsState> ParamsObjects(ParamsState s)
    {
        return s.tree == null ? new[] { s } : s.tree.clusters.SelectMany(c => c.objs).SelectMany(l => l).Select(p => ParamsOf((void*)p));
    }

    /// <summary>The instances of s's cluster for a tile and component; null outside the counts.</summary>
    static List<IntPtr> ParamsAt(ParamsState s, int tile, int comp)
    {
        ParamsTree t = s.tree;
        if (t == null || tile < -1 || tile >= t.tiles || comp < -1 || comp >= t.comps)
            return null;
        return s.cluster.objs[(tile + 1) * (t.comps + 1) + comp + 1];
    }

    unsafe static IntPtr ParamsNew(ParamsState like, int tile, int comp, int inst)
    {
        void* p = @new((ulong)sizeof(miremex_params));
        ParamsState s = NativeHeap.State<ParamsState>(p);
        s.self = (IntPtr)p;
        s.name = like.name;
        s.tree = like.tree;
        s.cluster = like.cluster;
        s.tile = tile;
        s.comp = comp;
        s.inst = inst;
        return s.self;
    }

    unsafe static void ParamsPlace(ParamsTree tree, ParamsState s, int tile, int comp)
    {
        s.tree = tree;
        s.cluster = tree.clusters.Find(c => c.name == s.name);
        if (s.cluster == null)
        {
            // A cluster new to the tree gets an object for every tile and component.
            tree.clusters.Add(s.cluster = new ParamsCluster { name = s.name, objs = new List<IntPtr>[(tree.tiles + 1) * (tree.comps + 1)] });
            for (int i = 0; i < s.cluster.objs.Length; i++)
                s.cluster.objs[i] = new List<IntPtr> { ParamsNew(s, i / (tree.comps + 1) - 1, i % (tree.comps + 1) - 1, 0) };
        }
        List<IntPtr> slot = ParamsAt(s, tile, comp);
        ParamsState old = ParamsOf((void*)slot[0]);
        s.tile = tile;
        s.comp = comp;
        s.own = true;
        if (old.own)
        {
            s.inst = slot.Count;
            slot.Add(s.self);
            return;
        }
        old.tree = null;
        delete((void*)slot[0]);
        slot[0] = s.self;
    }

    /// <summary>Copies the settings of from's objects for one tile (those holding their own) into
    /// to's objects for another, after skipping the first skip components; instance -1 copies all
    /// instances. The objects copied into hold settings of their own and are marked.</summary>
    unsafe static void ParamsCopy(ParamsState from, ParamsState to, int source_tile, int target_tile, int instance, int skip)
    {
        for (int c = -1; to.tree != null && c < to.tree.comps; c++)
        {
            List<IntPtr> src = ParamsAt(from, source_tile, c < 0 ? -1 : c + skip), dst = ParamsAt(to, target_tile, c);
            for (int i = 0; src != null && dst != null && i < src.Count; i++)
            {
                if ((instance >= 0 && i != instance) || !ParamsOf((void*)src[i]).own)
                    continue;
                while (dst.Count <= i)
                    dst.Add(ParamsNew(to, target_tile, c, dst.Count));
                ParamsState d = ParamsOf((void*)dst[i]);
                d.own = d.marked = true;
            }
        }
    }

    unsafe internal static miremex_params* cch(miremex_params* _n, miremex_params* existing, int tile_idx, int comp_idx, int num_tiles, int num_comps)
    {
        // An existing object not yet in a tree starts one, as its main header object; with no
        // existing object, this one starts a tree of its own.
        ParamsState ex = existing == null ? null : ParamsOf(existing);
        ParamsTree tree = ex?.tree ?? new ParamsTree { tiles = num_tiles, comps = num_comps };
        if (ex != null && ex.tree == null)
            ParamsPlace(tree, ex, -1, -1);
        if (tile_idx < -1 || tile_idx >= tree.tiles || comp_idx < -1 || comp_idx >= tree.comps)
            return null;
        ParamsPlace(tree, ParamsOf(_n), tile_idx, comp_idx);
        return _n;
    }

    unsafe internal static miremex_params* cci(miremex_params* _n)
    {
        // The new instance joins the instances of this object's tile and component.
        ParamsState s = ParamsOf(_n);
        List<IntPtr> slot = ParamsAt(s, s.tile, s.comp);
        IntPtr p = ParamsNew(s, s.tile, s.comp, slot?.Count ?? 0);
        slot?.Add(p);
        return (miremex_params*)p;
    }

    unsafe internal static void ccj(miremex_params* _n, miremex_params* source, int source_tile, int target_tile, int instance, int skip_components, int discard_levels, [MarshalAs(UnmanagedType.U1)] bool transpose, [MarshalAs(UnmanagedType.U1)] bool vflip, [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
        if (source != null)
            ParamsCopy(ParamsOf(source), ParamsOf(_n), source_tile, target_tile, instance, skip_components);
    }

    unsafe internal static void cck(miremex_params* _n, miremex_params* source, int skip_components, int discard_levels, [MarshalAs(UnmanagedType.U1)] bool transpose, [MarshalAs(UnmanagedType.U1)] bool vflip, [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
        // Every cluster of the source tree goes to the cluster of the same name here, tile by tile.
        ParamsState to = ParamsOf(_n), from = source == null ? null : ParamsOf(source);
        if (from?.tree == null || to.tree == null)
            return;
        foreach (ParamsCluster c in from.tree.clusters)
        {
            ParamsCluster d = to.tree.clusters.Find(x => x.name == c.name);
            for (int t = -1; d != null && t < from.tree.tiles; t++)
                ParamsCopy(ParamsOf((void*)c.objs[0][0]), ParamsOf((void*)d.objs[0][0]), t, t, -1, skip_components);
        }
    }

    unsafe internal static miremex_params* ccl(miremex_params* _n, int sequence_idx)
    {
        ParamsTree t = ParamsOf(_n).tree;
        if (t == null || sequence_idx < 0 || sequence_idx >= t.clusters.Count)
            return null;
        return (miremex_params*)t.clusters[sequence_idx].objs[0][0];
    }

    unsafe internal static miremex_params* ccm(miremex_params* _n, int tile_idx, int comp_idx, int inst_idx, [MarshalAs(UnmanagedType.U1)] bool read_only)
    {
        // Write access to the instance after the last one makes it.
        ParamsState s = ParamsOf(_n);
        List<IntPtr> slot = ParamsAt(s, tile_idx, comp_idx);
        if (slot != null && !read_only && inst_idx == slot.Count)
            slot.Add(ParamsNew(s, tile_idx, comp_idx, inst_idx));
        if (slot == null || inst_idx < 0 || inst_idx >= slot.Count)
            return null;
        return (miremex_params*)slot[inst_idx];
    }

    unsafe internal static miremex_params* ccn(miremex_params* _n, int tile_idx, int comp_idx, int inst_idx)
    {
        return ccm(_n, tile_idx, comp_idx, inst_idx, true);
    }

    unsafe internal static void cco(miremex_params* _n)
    {
        foreach (ParamsState s in ParamsObjects(ParamsOf(_n)))
            s.marked = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ccp(miremex_params* _n)
    {
        return ParamsObjects(ParamsOf(_n)).Any(s => s.marked);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ccq(miremex_params* _n, int tile_idx, IntPtr excluded_clusters)
    {
        // A tile is typical when none of its objects (outside the excluded clusters) holds settings
        // of its own.
        string excluded = excluded_clusters == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(excluded_clusters);
        return !ParamsObjects(ParamsOf(_n)).Any(s => s.tile == tile_idx && s.own && !excluded.Contains(s.name));
    }

    unsafe internal static int ccs(miremex_params* _n, miremex_output* @out, int which_tile, int tpart_idx)
    {
        // One marker segment (marker and length; the attribute bytes are out of reach) for each
        // object of the tile holding settings of its own, all in the tile's first tile-part.
        int bytes = 0;
        foreach (ParamsState s in ParamsObjects(ParamsOf(_n)))
        {
            if (tpart_idx != 0 || s.tile != which_tile || !s.own || !ParamsMarkers.ContainsKey(s.name))
                continue;
            if (!s.finalized)
                throw new InvalidOperationException("The " + s.name + " parameters must be finalized before marker segments are generated.");
            if (@out != null)
            {
                aoo(@out, (ushort)(ParamsMarkers[s.name] + (s.comp >= 0 && (s.name == "COD" || s.name == "QCD") ? 1 : 0)));
                aoo(@out, (ushort)2);
            }
            bytes += 4;
        }
        return bytes;
    }

    unsafe internal static void ccx(miremex_params* _n, miremex_message* output, int min_tile, int max_tile, [MarshalAs(UnmanagedType.U1)] bool skip_derived)
    {
        // One line for each object of the tiles asked for (-1: main header), cluster by cluster.
        foreach (ParamsState s in ParamsObjects(ParamsOf(_n)))
            if (s.tile >= min_tile && s.tile <= max_tile && (s.own || !skip_derived))
                NativeMessages.Write(output, s.name + (s.tile < 0 ? " main header" : " tile " + s.tile) + (s.comp < 0 ? "" : " component " + s.comp) + (s.inst == 0 ? "" : " instance " + s.inst) + (s.finalized ? " (finalized)" : "") + "\n");
        NativeMessages.Flush(output, false);
    }

    unsafe internal static void ccx(miremex_params* _n, miremex_message* output, [MarshalAs(UnmanagedType.U1)] bool skip_derived)
    {
        ccx(_n, output, -1, int.MaxValue, skip_derived);
    }

    unsafe internal static void ccy(miremex_params* _n, miremex_message* output, [MarshalAs(UnmanagedType.U1)] bool include_comments)
    {
        foreach (IGrouping<string, ParamsState> g in ParamsObjects(ParamsOf(_n)).GroupBy(s => s.name))
            NativeMessages.Write(output, g.Key + "\n" + (include_comments ? "  " + g.Count() + " objects, " + g.Count(s => s.own) + " holding settings of their own\n" : ""));
        NativeMessages.Flush(output, false);
    }

    unsafe internal static void cda(miremex_params* _n, [MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
        ParamsOf(_n).finalized = true;
    }

    unsafe internal static void cdb(miremex_params* _n, int tile_idx, [MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
        foreach (ParamsState s in ParamsObjects(ParamsOf(_n)))
            if (s.tile == tile_idx)
                cda((miremex_params*)s.self, after_reading);
    }

    unsafe internal static void cdb(miremex_params* _n, [MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
        foreach (ParamsState s in ParamsObjects(ParamsOf(_n)))
            cda((miremex_params*)s.self, after_reading);
    }

    // Decomposition codes hold one 2-bit split per level, as the DFS marker segment writes it:
    // 1 both directions, 2 horizontal only, 3 vertical only.
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CodParamsIsValidDecompTerminator(int val)
    {
        return val >= 1 && val <= 3;
    }

    internal static int CodParamsTransposeDecomp(int val)
    {
        // Transposing swaps horizontal-only and vertical-only splits.
        int res = 0;
        for (int shift = 0; shift < 32; shift += 2)
        {
            int split = (val >> shift) & 3;
            res |= (split >= 2 ? 5 - split : split) << shift;
        }
        return res;
    }

    // A miremex_output keeps the bytes put to it (big-endian words); put answers how many.
    unsafe internal static int aoo(miremex_output* _n, uint word)
    {
        return OutputPut(_n, word, 4);
    }

    unsafe internal static int aoo(miremex_output* _n, ushort word)
    {
        return OutputPut(_n, word, 2);
    }

    unsafe static int OutputPut(miremex_output* _n, uint word, int num_bytes)
    {
        List<byte> bytes = NativeHeap.State<List<byte>>(_n);
        for (int shift = 8 * (num_bytes - 1); shift >= 0; shift -= 8)
            bytes.Add((byte)(word >> shift));
        return num_bytes;
    }
}
