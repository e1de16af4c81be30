// Stand-in for the native core's thread groups: real threads and real locks. The group
// lives in the state of the entity it was created on; added threads only wait to be ended
// (this surface hands them no work), and `destroy` ends them all.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

public struct miremex_thread_entity
{
}

public struct miremex_thread_env
{
}

public struct miremex_worker
{
}

public struct miremex_mutex
{
    public long handle;
}

/// <summary>State of a thread entity: its group's threads and locks.</summary>
internal sealed class ThreadGroupState
{
    internal Thread creator;
    internal long cpu_affinity;
    internal readonly List<Thread> added = new List<Thread>();
    internal readonly ManualResetEventSlim stop = new ManualResetEventSlim();
    internal readonly ConcurrentDictionary<int, SemaphoreSlim> locks = new ConcurrentDictionary<int, SemaphoreSlim>();

    internal SemaphoreSlim Lock(int lock_id)
    {
        return locks.GetOrAdd(lock_id, _ => new SemaphoreSlim(1, 1));
    }
}

partial class Module1
{
    unsafe internal static miremex_thread_entity* ThreadEntityConstruct(miremex_thread_entity* _n)
    {
        NativeHeap.SetState(_n, new ThreadGroupState());
        return _n;
    }

    unsafe internal static void ThreadEntityCreate(miremex_thread_entity* _n, long cpu_affinity)
    {
        ThreadGroupState group = NativeHeap.State<ThreadGroupState>(_n);
        group.creator = Thread.CurrentThread;
        group.cpu_affinity = cpu_affinity;
        group.stop.Reset();
    }

    unsafe internal static int ThreadEntityGetNumThreads(miremex_thread_entity* _n)
    {
        ThreadGroupState group = NativeHeap.State<ThreadGroupState>(_n);
        lock (group.added)
            return group.creator == null ? 0 : 1 + group.added.Count;
    }

    unsafe internal static bool ThreadEntityAddThread(miremex_thread_entity* _n, int thread_concurrency)
    {
        ThreadGroupState group = NativeHeap.State<ThreadGroupState>(_n);
        if (group.creator == null)
            return false;
        Thread thread = new Thread(() => group.stop.Wait()) { IsBackground = true, Name = "thread group worker" };
        lock (group.added)
            group.added.Add(thread);
        thread.Start();
        return true;
    }

    /// <summary>Ends the added threads and waits for them; a thread of the group cannot end
    /// itself, so called from one of them it answers false.</summary>
    unsafe internal static bool ThreadEntityDestroy(miremex_thread_entity* _n)
    {
        ThreadGroupState group = NativeHeap.State<ThreadGroupState>(_n);
        Thread[] threads;
        lock (group.added)
            threads = group.added.ToArray();
        if (Array.IndexOf(threads, Thread.CurrentThread) >= 0)
            return false;
        group.stop.Set();
        foreach (Thread thread in threads)
            thread.Join();
        lock (group.added)
            group.added.Clear();
        group.creator = null;
        group.locks.Clear();
        return true;
    }

    unsafe internal static void ThreadEntityAcquireLock(miremex_thread_entity* _n, int lock_id, bool allow_exceptions)
    {
        NativeHeap.State<ThreadGroupState>(_n).Lock(lock_id).Wait();
    }

    unsafe internal static bool ThreadEntityTryLock(miremex_thread_entity* _n, int lock_id, bool allow_exceptions)
    {
        return NativeHeap.State<ThreadGroupState>(_n).Lock(lock_id).Wait(0);
    }

    /// <summary>The entity of the calling thread when that thread belongs to this group.</summary>
    unsafe internal static miremex_thread_entity* ThreadEntityGetCurrent(miremex_thread_entity* _n)
    {
        ThreadGroupState group = NativeHeap.State<ThreadGroupState>(_n);
        lock (group.added)
            return group.creator != null && (group.creator == Thread.CurrentThread || group.added.Contains(Thread.CurrentThread)) ? _n : null;
    }

    unsafe internal static miremex_thread_entity* ResolveThreadEntity(miremex_thread_entity* _n)
    {
        return ThreadEntityGetCurrent(_n);
    }

    unsafe internal static miremex_thread_env* cdv(miremex_thread_entity* _n)
    {
        return ThreadEnvFromEntity((miremex_thread_env*)_n);
    }
}
