// Stand-in for the native core's heap and object state (the native core is not here).
// Every native object is a zeroed block from Module1.@new; state that is not a plain field of
// the block (lists, strings, files, children) lives in one managed object found from the
// block's address, and Module1.delete drops it with the block.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

internal static unsafe class NativeHeap
{
    private static readonly ConcurrentDictionary<IntPtr, object> states = new ConcurrentDictionary<IntPtr, object>();

    /// <summary>The state kept for the block at p, made on first use.</summary>
    internal static T State<T>(void* p) where T : class, new()
    {
        return (T)states.GetOrAdd((IntPtr)p, _ => new T());
    }

    /// <summary>The state kept for the block at p, or null when it has none of that kind.</summary>
    internal static T Find<T>(void* p) where T : class
    {
        object state;
        return states.TryGetValue((IntPtr)p, out state) ? state as T : null;
    }

    internal static void SetState(void* p, object state)
    {
        states[(IntPtr)p] = state;
    }

    /// <summary>Forgets the state of the block at p, releasing what it holds.</summary>
    internal static void Drop(void* p)
    {
        object state;
        if (states.TryRemove((IntPtr)p, out state) && state is IDisposable disposable)
            disposable.Dispose();
    }
}

partial class Module1
{
    unsafe internal static void* @new(ulong size)
    {
        return NativeMemory.AllocZeroed((nuint)Math.Max(size, 1UL));
    }

    unsafe internal static void delete(void* p)
    {
        if (p == null)
            return;
        NativeHeap.Drop(p);
        NativeMemory.Free(p);
    }

    unsafe internal static void* ThreadEntityAllocate(ulong size)
    {
        return @new(size);
    }

    unsafe internal static void ThreadEntityFree(void* p)
    {
        delete(p);
    }
}

/// <summary>The native core's exported functions, by their own names.</summary>
internal static unsafe partial class MiremexNative
{
    internal static void* operator_new(ulong size)
    {
        return Module1.@new(size);
    }

    internal static void operator_delete(void* p)
    {
        Module1.delete(p);
    }
}
