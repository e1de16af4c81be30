// Stand-in for the C++ runtime's start-up members and the Windows calls that Module1.cs and
// Module1.Runtime.cs name. Nothing in the library reaches them; they are plain declarations so
// that the managed glue compiles.
using System;
using System.Runtime.InteropServices;
using System.Security;

internal enum Progress
{
    NotStarted,
    Started,
    Finished
}

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

/// <summary>Holds the loader's error message handle (first 8 bytes).</summary>
internal struct LanguageSupport
{
    internal long handle;
}

/// <summary>A GC handle to the loader's current error message, stored as 64 bits.</summary>
internal struct ErrorMessageSlot
{
    internal long handle;
}

/// <summary>Marks this module for GetThisModuleHandle.</summary>
internal class ThisModule
{
}

internal partial class Module1
{
    internal static bool aji;
    internal static bool ajk;
    internal static int ajl;
    internal static bool ajn;
    internal static bool ajq;
    internal static unsafe delegate*<void>* alr;
    internal static unsafe delegate*<void>* alv;
    internal static ulong als;
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    private static object bkaValue;

    internal static bool bir() { return false; }
    internal static bool bis() { return false; }
    internal static void biv() { }
    internal static unsafe void bjj(LanguageSupport* support) { }
    internal static void bjm() { }
    internal static void bjz(object value) { bkaValue = value; }
    internal static object bka() { return bkaValue; }
    internal static void bkb() { bkaValue = null; }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }

    internal static unsafe void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        for (ulong i = count; i > 0; i--)
            destructor((byte*)ptr + (i - 1) * size);
    }

    [DllImport("KERNEL32.dll", EntryPoint = "CloseHandle")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int CloseHandle(ulong handle);

    [DllImport("KERNEL32.dll", EntryPoint = "WaitForSingleObject")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint WaitForSingleObject(ulong handle, uint milliseconds);

    [DllImport("KERNEL32.dll", EntryPoint = "ReleaseMutex")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int ReleaseMutex(ulong handle);

    internal static void CloseNativeHandle(ulong handle)
    {
        CloseHandle(handle);
    }
}
