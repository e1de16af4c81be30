/*
 * Runs the managed side of loading and unloading a native module, and keeps managed objects
 * reachable from native memory. Each slot type stores a GCHandle as a 64-bit value in its first
 * eight bytes: Alloc creates a handle with a null target, Set and Get read or replace the target,
 * and Release frees the handle and zeroes the slot, so a slot must be allocated before it is used.
 * LoadNativeModule raises a shared counter, stores a stage-specific error message in the
 * LanguageSupport slot, and on failure undoes the count and throws ModuleLoadException with the
 * last stored message. OnModuleUnload uses Interlocked flags so its cleanup runs at most once. A
 * reference-counted lock object and encoded exit-callback lists make up the rest of the shared
 * static state.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using b;
using Exception = System.Exception;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by OnModuleUnload through Interlocked.Exchange, so only the first unload
	/// notification does cleanup; ResetShutdownFlag puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int shutdownStarted;
	[FixedAddressValueType]
	internal static Progress threadLoadStage;
	[FixedAddressValueType]
	internal static Progress domainLoadStage;
	/// <summary>
	/// While this is zero, OnModuleUnload returns without doing anything.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadRegistrations;
	[FixedAddressValueType]
	internal static bool registeredForUnload;
	[FixedAddressValueType]
	internal static Progress loaderLoadStage;
	[FixedAddressValueType]
	internal static Progress unloadLoadStage;
	/// <summary>
	/// End of the app-domain exit list; it starts equal to __onexitbegin_app_domain, which means
	/// the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	/// <summary>
	/// When non-null, GetLockHandle converts it back to a GCHandle; SetLockObject clears it.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* exitHandlerHandle;
	/// <summary>
	/// Counts AddLockReference calls that have not yet been matched by ReleaseLockReference.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockReferenceCount;
	/// <summary>
	/// Capacity of the app-domain exit list in entries, set to 32 when the list is created.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Encodes a pointer through kernel32; the start pointers of both exit lists are stored in this
	/// encoded form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Flushes and runs the C runtime's exit processing without ending the process; only
	/// OnNativeExit calls it.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// The first eight bytes of the slot hold a GCHandle value. Freeing it makes the target
	/// collectable, and zeroing the slot means a second Release reaches a zero value, which the
	/// GCHandle conversion rejects with an InvalidOperationException.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ReleaseGcHandleSlot(GcHandleSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static GcHandleSlot* AllocGcHandleSlot(GcHandleSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	/// <summary>
	/// Returns null while no target has been set; a target of another type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_region_compositor GetRegionCompositor(RegionCompositorSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_region_compositor)handle.Target;
	}

	/// <summary>
	/// Replaces the handle's target in place. The slot value does not change, so other copies of
	/// the slot pointer see the new object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static RegionCompositorSlot* SetRegionCompositor(RegionCompositorSlot* slot, galsaza.Ckdu_region_compositor value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	/// <summary>
	/// Frees the compositor handle and zeroes the slot, following the same rule as
	/// ReleaseGcHandleSlot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseRegionCompositorSlot(RegionCompositorSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static RegionCompositorSlot* AllocRegionCompositorSlot(RegionCompositorSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	/// <summary>
	/// The message, compressed target, compressed source, client notifier and cache slots below use
	/// the same Get, Set, Release and Alloc pattern as the compositor slot, each casting to its own
	/// wrapper type.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_message GetMessage(MessageSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_message)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static MessageSlot* SetMessage(MessageSlot* slot, galsaza.Ckdu_message value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseMessageSlot(MessageSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static MessageSlot* AllocMessageSlot(MessageSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_compressed_target_nonnative GetCompressedTarget(CompressedTargetSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_compressed_target_nonnative)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static CompressedTargetSlot* SetCompressedTarget(CompressedTargetSlot* slot, galsaza.Ckdu_compressed_target_nonnative value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseCompressedTargetSlot(CompressedTargetSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static CompressedTargetSlot* AllocCompressedTargetSlot(CompressedTargetSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_compressed_source_nonnative GetCompressedSource(CompressedSourceSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_compressed_source_nonnative)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static CompressedSourceSlot* SetCompressedSource(CompressedSourceSlot* slot, galsaza.Ckdu_compressed_source_nonnative value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseCompressedSourceSlot(CompressedSourceSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static CompressedSourceSlot* AllocCompressedSourceSlot(CompressedSourceSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_client_notifier GetClientNotifier(ClientNotifierSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_client_notifier)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ClientNotifierSlot* SetClientNotifier(ClientNotifierSlot* slot, galsaza.Ckdu_client_notifier value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseClientNotifierSlot(ClientNotifierSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static ClientNotifierSlot* AllocClientNotifierSlot(ClientNotifierSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	[SecuritySafeCritical]
	internal unsafe static galsaza.Ckdu_cache GetCache(CacheSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (galsaza.Ckdu_cache)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static CacheSlot* SetCache(CacheSlot* slot, galsaza.Ckdu_cache value)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = value;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseCacheSlot(CacheSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static CacheSlot* AllocCacheSlot(CacheSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	/// <summary>
	/// Reports that cleanup after a load failure failed too, keeping both the original exception
	/// and the cleanup exception; it never returns.
	/// </summary>
	internal static void ThrowNestedHandlerFailure(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException(ModuleLoadException.Nested, innerException, nestedException);
	}

	internal static void ThrowLoadFailure(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowLoadFailure(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to ModuleUninitializer, which raises it when the module is uninitialized.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Reason codes 0 and 1 give false; every other value gives true.
		switch (__scrt_native_dllmain_reason)
		{
		case 0u:
		case 1u:
			return false;
		default:
			return true;
		}
	}

	[SecuritySafeCritical]
	internal unsafe static int HandleCookieCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsNativeShutdown()
	{
		// Returns true in either of two cases: bir() holds while ajk is clear, or bis() holds
		// while ajq is clear and native startup is still uninitialized.
		return (bir() && !ajk) || (bis() && !ajq && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLoaderReady()
	{
		return aji;
	}

	/// <summary>
	/// Each Reset method returns one static to its default value, so a later load starts from a
	/// clean state.
	/// </summary>
	internal static void ResetUnloadRegistrations()
	{
		unloadRegistrations = 0;
	}

	internal static void ResetShutdownFlag()
	{
		shutdownStarted = 0;
	}

	internal static void ResetInitialized()
	{
		registeredForUnload = false;
	}

	internal static void ResetLoaderStage()
	{
		loaderLoadStage = default(Progress);
	}

	internal static void ResetThreadLoadStage()
	{
		threadLoadStage = default(Progress);
	}

	internal static void ResetUnloadLoadStage()
	{
		unloadLoadStage = default(Progress);
	}

	internal static void ResetDomainLoadStage()
	{
		domainLoadStage = default(Progress);
	}

	/// <summary>
	/// The message is stored before biv runs, so a failure inside biv is reported through
	/// LoadNativeModule with this stage's text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* support)
	{
		SetErrorMessage((ErrorMessageSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		biv();
	}

	/// <summary>
	/// Stores this stage's message first, then registers OnModuleUnload to receive the
	/// uninitializer event.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void RegisterUnloadEvents(LanguageSupport* support)
	{
		SetErrorMessage((ErrorMessageSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnModuleUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears ajk. C runtime exit runs only while ajn is set; ajn is
	/// then cleared, so a second call skips _cexit. ajq is cleared either way, and 0 is always
	/// returned.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int OnNativeExit(void* cookie)
	{
		_exit_callback();
		ajk = false;
		if (ajn)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			ajn = false;
		}
		ajq = false;
		return 0;
	}

	/// <summary>
	/// Runs only when unload registrations exist and this is the first notification. The counter is
	/// decremented before the app exit callback runs, and bjm runs only when that decrement brought
	/// ajl to zero.
	/// </summary>
	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnModuleUnload(object sender, EventArgs e)
	{
		if (unloadRegistrations != 0 && Interlocked.Exchange(ref shutdownStarted, 1) == 0)
		{
			bool last = Interlocked.Decrement(ref ajl) == 0;
			RunAppExitCallback();
			if (last)
			{
				bjm();
			}
		}
	}

	/// <summary>
	/// Undoes the increment made by LoadNativeModule. If that cleanup throws, the exception is
	/// wrapped together with the load failure, so this method exits either normally or with
	/// ModuleLoadExceptionHandlerException.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void ReleaseOnFailure(LanguageSupport* support, Exception innerException)
	{
		try
		{
			bool last = Interlocked.Decrement(ref ajl) == 0;
			RunAppExitCallback();
			if (last)
			{
				bjm();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedHandlerFailure(innerException, ex);
		}
		catch
		{
			ThrowNestedHandlerFailure(innerException, null);
		}
	}

	/// <summary>
	/// Treats the start of LanguageSupport as an error-message slot; this must run before any
	/// SetErrorMessage or GetErrorMessage call on it.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* CreateLanguageSupportSlot(LanguageSupport* support)
	{
		AllocErrorMessageSlot((ErrorMessageSlot*)support);
		return support;
	}

	/// <summary>
	/// Frees the error-message handle; after this, the support pointer must not be passed to
	/// SetErrorMessage or GetErrorMessage.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void ReleaseLanguageSupportSlot(LanguageSupport* support)
	{
		ReleaseErrorMessageSlot((ErrorMessageSlot*)support);
	}

	/// <summary>
	/// Stores a generic failure message, raises ajl, then calls bjj. On any exception, the
	/// increment is undone only if it happened, and ModuleLoadException is thrown with whatever
	/// message was stored last, for example the default-appdomain text if that stage had stored it.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void LoadNativeModule(LanguageSupport* support)
	{
		bool incremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetErrorMessage((ErrorMessageSlot*)support, "The C++ module failed to load.\n");
			// The increment and the flag sit in a finally block of a constrained region, so a
			// thread abort cannot fall between them and leave the count raised with the flag still
			// false.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref ajl);
				incremented = true;
			}
			bjj(support);
		}
		catch (Exception ex)
		{
			if (incremented)
			{
				ReleaseOnFailure(support, ex);
			}
			ThrowLoadFailure(GetErrorMessage((ErrorMessageSlot*)support), ex);
		}
		catch
		{
			if (incremented)
			{
				ReleaseOnFailure(support, null);
			}
			ThrowLoadFailure(GetErrorMessage((ErrorMessageSlot*)support), null);
		}
	}

	/// <summary>
	/// Returns the string most recently stored by SetErrorMessage, or null if nothing has been
	/// stored.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetErrorMessage(ErrorMessageSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		return (string)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ErrorMessageSlot* SetErrorMessage(ErrorMessageSlot* slot, string message)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = message;
		return slot;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseErrorMessageSlot(ErrorMessageSlot* slot)
	{
		IntPtr pointer = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static ErrorMessageSlot* AllocErrorMessageSlot(ErrorMessageSlot* slot)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)value;
		return slot;
	}

	/// <summary>
	/// Widens count to ulong and forwards to the ulong overload. The conversion is unchecked, so
	/// count must be non-negative.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Returns the handle boxed as a ValueType, or null when no handle is stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		if (exitHandlerHandle != null)
		{
			IntPtr value = new IntPtr(exitHandlerHandle);
			return GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// Clears the stored handle pointer before handing the new object to bjz.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		exitHandlerHandle = null;
		bjz(value);
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		return bka() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void AddLockReference()
	{
		// The first reference creates the lock object and restarts the count at zero; later
		// references only increase the count.
		if (!HasLockObject())
		{
			SetLockObject(new object());
			lockReferenceCount = 0;
		}
		// Example: starting with no lock object, two Add calls leave the count at 2; two Release
		// calls bring it back to 0, and bkb runs.
		lockReferenceCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLockReference()
	{
		// Add and Release must be paired; the cleanup runs when the count returns to zero.
		lockReferenceCount--;
		if (lockReferenceCount == 0)
		{
			bkb();
		}
	}

	/// <summary>
	/// Monitor.Enter throws on a null object, so callers that are unsure whether the lock exists
	/// use TryEnterLock instead.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(bka());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(bka());
	}

	/// <summary>
	/// Enters the lock only when a lock object exists; false means nothing was entered and
	/// TryExitLock should not be expected to pair with it.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	[SecurityCritical]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (HasLockObject())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Always adds a reference, even when the result is false, so each call needs a matching
	/// ReleaseScope.
	/// </summary>
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool AcquireScope()
	{
		AddLockReference();
		return HasLockObject();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseScope()
	{
		ReleaseLockReference();
	}

	/// <summary>
	/// Returns 1 only when a lock object is available after the reference is added; otherwise the
	/// list fields are left as they were and 0 is returned.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (AcquireScope())
		{
			// 256 bytes hold 32 pointer-sized entries on a 64-bit process, which matches the
			// capacity of 32 set below.
			// Begin and end start equal, so the list is empty; the pointer is stored encoded.
			alr = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			alv = alr;
			als = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Returns 1 whether or not the list was created.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		if (AcquireScope())
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Uses the module that defines ThisModule, so tokens resolve against this assembly.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer's value as a metadata method token, truncated to int. The token is
	/// resolved in this module and the method's native entry point is returned.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
