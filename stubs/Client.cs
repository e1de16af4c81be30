// Stand-in for the native core's JPIP cache and client. The cache is real: databins keyed
// by class, codestream and bin id, with their bytes, final flag, recency order, byte counts per
// class and peak held. The client's connection is a plain stand-in: it opens no socket, keeps the
// server, request, mode, queues, posted windows and translator, and answers from them; its
// received bytes are those that reached its cache.
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Construction attaches a managed state object to each native cache or client through NativeHeap,
/// and every later call looks that state up by its pointer. Each databin change runs inside Locked,
/// while length and recency reads take no lock. caf makes a cache share another cache's store, or
/// gives it a fresh empty store for null. A client keeps one list per queue of its own copies of
/// posted windows. ClientConnect resets these to a single open queue 0 and disconnect closes them,
/// and status, liveness and idleness are read from those lists and the connected flag.
/// </summary>
public struct miremex_cache
{
}

public struct miremex_client
{
}

public struct miremex_client_translator
{
}

public struct miremex_clientx
{
}

public struct miremex_client_notifier
{
}

/// <summary>One databin: its bytes, which of them arrived, its final length (-1 till known).</summary>
internal sealed class Databin
{
    internal byte[] data = new byte[0];
    internal bool[] have = new bool[0];
    internal long final_length = -1;
    internal bool marked;

    internal int Length() { int n = 0; while (n < have.Length && have[n]) n++; return n; }
}

/// <summary>The databins a cache holds; caches attached to one another share one store.</summary>
internal sealed class DatabinStore
{
    internal readonly Dictionary<(int, long, long), Databin> bins = new Dictionary<(int, long, long), Databin>();
    internal readonly LinkedList<(int cls, long cs, long id)> recency = new LinkedList<(int, long, long)>(); // least recent first
    internal readonly Dictionary<int, long> transferred = new Dictionary<int, long>();
    internal long held, peak;
}

internal unsafe class CacheState : IDisposable
{
    internal _aux_delegator__miremex_cache* delegator;
    internal DatabinStore store = new DatabinStore();

    /// <summary>Runs a change to the databins between the delegator's acquire and release lock.</summary>
    internal void Locked(Action change)
    {
        if (delegator != null)
            Module1.CacheDelegatorAcquireLock(delegator);
        try { change(); }
        finally { if (delegator != null) Module1.CacheDelegatorReleaseLock(delegator); }
    }

    public virtual void Dispose()
    {
        if (delegator != null && delegator->slot.handle != 0)
            Module1.ReleaseCacheSlot(&delegator->slot);
    }
}

internal sealed unsafe class ClientState : CacheState
{
    internal string server, request, channel_transport, persistent_cache_source;
    internal int mode;
    internal bool connected;
    internal miremex_client_translator* translator;
    /// <summary>Posted windows of each queue (oldest, the one in progress, first); null once closed.</summary>
    internal readonly List<List<IntPtr>> queues = new List<List<IntPtr>>();
    internal readonly Stopwatch total = new Stopwatch(), busy = new Stopwatch();

    internal List<IntPtr> Queue(int id) { return id >= 0 && id < queues.Count ? queues[id] : null; }

    internal void Close(int id)
    {
        foreach (IntPtr w in queues[id] ?? new List<IntPtr>())
        {
            Module1.WindowDestruct((miremex_window*)w);
            Module1.delete((void*)w);
        }
        queues[id] = null;
    }

    public override void Dispose()
    {
        for (int i = 0; i < queues.Count; i++)
            Close(i);
        base.Dispose();
    }
}

internal static unsafe partial class MiremexNative
{
    internal static miremex_cache* miremex_cache_construct(_aux_delegator__miremex_cache* d)
    {
        NativeHeap.SetState(d, new CacheState { delegator = d });
        return &d->native;
    }

    internal static miremex_client* miremex_client_construct(miremex_client* c)
    {
        NativeHeap.SetState(c, new ClientState());
        return c;
    }

    internal static miremex_client_translator* miremex_client_translator_construct(miremex_client_translator* t) { return t; }
}

partial class Module1
{
    static unsafe string ClientString(sbyte* s) { return s == null ? null : new string(s); }

    internal static unsafe void caf(miremex_cache* c, miremex_cache* existing)
    {
        CacheState st = NativeHeap.State<CacheState>(c);
        st.Locked(() => st.store = existing == null ? new DatabinStore() : NativeHeap.State<CacheState>(existing).store);
    }

    internal static unsafe long cag(miremex_cache* c) { return NativeHeap.State<CacheState>(c).store.peak; }

    internal static unsafe long cah(miremex_cache* c, int databin_class)
    {
        long n;
        return NativeHeap.State<CacheState>(c).store.transferred.TryGetValue(databin_class, out n) ? n : 0;
    }

    internal static unsafe void CacheAddToDatabin(miremex_cache* c, int databin_class, long codestream_id, long databin_id, byte* data, int offset, int num_bytes, bool is_final, bool add_as_most_recent, bool mark_if_augmented)
    {
        CacheState st = NativeHeap.State<CacheState>(c);
        byte[] bytes = new byte[Math.Max(num_bytes, 0)];
        for (int i = 0; i < bytes.Length; i++)
            bytes[i] = data[i];
        st.Locked(() =>
        {
            DatabinStore s = st.store;
            (int, long, long) key = (databin_class, codestream_id, databin_id);
            Databin bin;
            LinkedListNode<(int, long, long)> node = s.recency.Find(key);
            if (!s.bins.TryGetValue(key, out bin))
            {
                s.bins[key] = bin = new Databin();
                node = add_as_most_recent ? s.recency.AddLast(key) : s.recency.AddFirst(key);
            }
            else if (add_as_most_recent)
            {
                s.recency.Remove(node);
                s.recency.AddLast(node);
            }
            int end = offset + bytes.Length;
            if (end > bin.data.Length)
            {
                Array.Resize(ref bin.data, end);
                Array.Resize(ref bin.have, end);
            }
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!bin.have[offset + i])
                {
                    s.held++;
                    bin.marked |= mark_if_augmented;
                }
                bin.data[offset + i] = bytes[i];
                bin.have[offset + i] = true;
            }
            if (is_final)
                bin.final_length = end;
            long n;
            s.transferred.TryGetValue(databin_class, out n);
            s.transferred[databin_class] = n + bytes.Length;
            s.peak = Math.Max(s.peak, s.held);
        });
    }

    internal static unsafe int CacheGetDatabinLength(miremex_cache* c, int databin_class, long codestream_id, long databin_id, bool* is_complete)
    {
        Databin bin;
        NativeHeap.State<CacheState>(c).store.bins.TryGetValue((databin_class, codestream_id, databin_id), out bin);
        int length = bin == null ? 0 : bin.Length();
        if (is_complete != null)
            *is_complete = bin != null && bin.final_length >= 0 && length >= bin.final_length;
        return length;
    }

    /// <summary>The bin of the given class and codestream after databin_id (from the start when
    /// databin_id is negative) in least (lru) or most recent order; -1 when there is none.</summary>
    static unsafe long NextDatabin(miremex_cache* c, int databin_class, long codestream_id, long databin_id, bool only_if_marked, bool lru)
    {
        DatabinStore s = NativeHeap.State<CacheState>(c).store;
        LinkedListNode<(int cls, long cs, long id)> node = databin_id < 0 ? null : s.recency.Find((databin_class, codestream_id, databin_id));
        if (databin_id >= 0 && node == null)
            return -1;
        for (node = node == null ? (lru ? s.recency.First : s.recency.Last) : (lru ? node.Next : node.Previous); node != null; node = lru ? node.Next : node.Previous)
            if (node.Value.cls == databin_class && node.Value.cs == codestream_id && (!only_if_marked || s.bins[node.Value].marked))
                return node.Value.id;
        return -1;
    }

    internal static unsafe long CacheGetNextLruDatabin(miremex_cache* c, int databin_class, long codestream_id, long databin_id, bool only_if_marked)
    {
        return NextDatabin(c, databin_class, codestream_id, databin_id, only_if_marked, true);
    }

    internal static unsafe long CacheGetNextMruDatabin(miremex_cache* c, int databin_class, long codestream_id, long databin_id, bool only_if_marked)
    {
        return NextDatabin(c, databin_class, codestream_id, databin_id, only_if_marked, false);
    }

    internal static unsafe void cau(miremex_client* c, miremex_client_translator* translator)
    {
        NativeHeap.State<ClientState>(c).translator = translator;
    }

    internal static unsafe int ClientConnect(miremex_client* c, sbyte* server, sbyte* proxy, sbyte* request, sbyte* channel_transport, sbyte* cache_dir, int mode, sbyte* persistent_cache_source)
    {
        if (server == null || *server == 0)
            throw new ArgumentException("JPIP client: no server name given to connect to.");
        ClientState st = NativeHeap.State<ClientState>(c);
        for (int i = 0; i < st.queues.Count; i++)
            st.Close(i);
        st.queues.Clear();
        st.queues.Add(new List<IntPtr>());
        st.server = ClientString(server);
        st.request = ClientString(request);
        st.channel_transport = ClientString(channel_transport);
        st.persistent_cache_source = ClientString(persistent_cache_source);
        st.mode = mode;
        st.connected = true;
        st.total.Restart();
        st.busy.Reset();
        return 0;
    }

    internal static unsafe bool azm(miremex_client* c)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        return ClientIsAlive(c, -1) && !string.IsNullOrEmpty(st.channel_transport);
    }

    internal static unsafe bool ClientCheckCompatibleConnection(miremex_client* c, sbyte* server, sbyte* request, int mode, sbyte* persistent_cache_source)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        return ClientIsAlive(c, -1) && st.server == ClientString(server) && st.request == ClientString(request) && st.mode == mode
            && st.persistent_cache_source == ClientString(persistent_cache_source);
    }

    internal static unsafe bool ClientIsAlive(miremex_client* c, int queue_id)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        return queue_id < 0 ? st.queues.Exists(q => q != null) : st.Queue(queue_id) != null;
    }

    internal static unsafe bool ClientIsIdle(miremex_client* c, int queue_id)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        return queue_id < 0 ? st.queues.TrueForAll(q => q == null || q.Count == 0) : (st.Queue(queue_id) ?? new List<IntPtr>()).Count == 0;
    }

    internal static unsafe void ClientDisconnect(miremex_client* c, bool keep_transport_open, int timeout_milliseconds, int queue_id, bool wait_for_completion)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        for (int i = 0; i < st.queues.Count; i++)
            if (queue_id < 0 || i == queue_id)
                st.Close(i);
        if (ClientIsIdle(c, -1))
            st.busy.Stop();
        if (!ClientIsAlive(c, -1))
            st.total.Stop();
    }

    internal static unsafe bool ClientPostWindow(miremex_client* c, miremex_window* window, int queue_id, bool preemptive)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        List<IntPtr> q = st.Queue(queue_id);
        if (q == null || window == null)
            return false;
        if (q.Count > 0 && WindowEquals((miremex_window*)q[q.Count - 1], window))
            return true;
        if (preemptive)
        {
            st.Close(queue_id);
            st.queues[queue_id] = q = new List<IntPtr>();
        }
        miremex_window* copy = WindowConstruct((miremex_window*)@new(152));
        WindowCopyFrom(copy, window, true);
        q.Add((IntPtr)copy);
        st.busy.Start();
        return true;
    }

    /// <summary>Copies the window in progress on the queue (on the first busy queue for a negative
    /// queue_id) into window and reports that queue's id; clears window when there is none.</summary>
    internal static unsafe bool ClientGetWindowInProgress(miremex_client* c, miremex_window* window, int queue_id, int* queue_id_out)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        if (queue_id < 0)
            queue_id = st.queues.FindIndex(q => q != null && q.Count > 0);
        List<IntPtr> q = st.Queue(queue_id);
        bool in_progress = q != null && q.Count > 0;
        *queue_id_out = in_progress ? queue_id : -1;
        if (window != null && in_progress)
            WindowCopyFrom(window, (miremex_window*)q[0], true);
        else if (window != null)
            WindowInit(window);
        return in_progress;
    }

    internal static unsafe sbyte* ClientGetStatus(miremex_client* c, int queue_id)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        List<IntPtr> q = st.Queue(queue_id);
        return (sbyte*)ClientStatusText[!st.connected ? 0 : q == null ? 1 : q.Count > 0 ? 2 : 3];
    }

    static readonly IntPtr[] ClientStatusText = Array.ConvertAll(new[] { "Not connected.", "Disconnected.", "Requesting window.", "Connected; idle." },
        System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi);

    internal static unsafe long ClientGetReceivedBytes(miremex_client* c, int queue_id, double* non_idle_seconds, double* total_seconds)
    {
        ClientState st = NativeHeap.State<ClientState>(c);
        if (non_idle_seconds != null)
            *non_idle_seconds = st.busy.Elapsed.TotalSeconds;
        if (total_seconds != null)
            *total_seconds = st.total.Elapsed.TotalSeconds;
        long n = 0;
        foreach (long b in st.store.transferred.Values)
            n += b;
        return n;
    }
}
