/*
 * Wraps native decompression, threading, directory, window, track-source, parameter and box
 * objects in managed classes, most of which hold a raw native pointer plus an ownership flag. A
 * public constructor allocates fixed-size native memory and builds the object in it, while a
 * protected internal constructor adopts an existing pointer and marks it natively owned so that
 * disposal never frees it. Methods forward to native calls with the stored pointer, then call
 * GC.KeepAlive so the finalizer cannot release that pointer while the call is still running.
 * Dispose and the finalizer both end in Do_dispose, which clears the pointer before freeing
 * anything, so repeated disposal does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace galsaza
{
	/// <summary>
	/// Owned instances wrap an 80-byte native object; disposing one finishes the decompression and
	/// then deletes the memory.
	/// </summary>
	public class Ckdu_stripe_decompressor : IDisposable
	{
		
		/// <summary>
		/// The native object that every call forwards to; Do_dispose sets it to null.
		/// </summary>
		protected unsafe miremex_stripe_decompressor* _kref;
		
		/// <summary>
		/// True when the pointer was adopted rather than allocated here; Do_dispose then neither
		/// finishes nor deletes it.
		/// </summary>
		protected internal bool _natively_owned;
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool finish()
		{
			bool result = Module1.StripeDecompressorFinish(this._kref);
			// Keeps this wrapper reachable until the native call has returned; without it the
			// finalizer could run during the call and delete the object that _kref points to.
			GC.KeepAlive(this);
			return result;
		}
		
		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization.
		/// </summary>
		~Ckdu_stripe_decompressor()
		{
			Do_dispose(false);
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			// Takes the pointer and clears the field before any freeing, so a later Dispose or
			// finalizer run sees null and frees nothing a second time.
			miremex_stripe_decompressor* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// The same native call that finish() makes, issued before the memory is deleted.
				Module1.StripeDecompressorFinish(ptr);
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe miremex_stripe_decompressor* _get_kref()
		{
			return this._kref;
		}
		
		public unsafe Ckdu_stripe_decompressor()
		{
			this._natively_owned = false;
			// Raw 80-byte allocation; the native constructor below then builds the object in
			// place.
			miremex_stripe_decompressor* mem = (miremex_stripe_decompressor*)Module1.@new(80uL);
			// Stays false only if the native constructor throws; the finally block then frees the
			// raw memory so it does not leak, and the exception still propagates.
			bool constructed = false;
			miremex_stripe_decompressor* kref;
			try
			{
				if (mem != null)
				{
					kref = Module1.StripeDecompressorConstruct(mem);
				}
				else
				{
					// A failed allocation leaves _kref null here instead of throwing.
					kref = null;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(mem);
				}
			}
			this._kref = kref;
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Adopts a pointer owned elsewhere; disposal will only clear the field.
		/// </summary>
		protected internal unsafe Ckdu_stripe_decompressor(miremex_stripe_decompressor* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches end in Do_dispose with the flag passed through, and Do_dispose
			// releases the object the same way for either value.
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			// Release happens here, so finalization is then suppressed to avoid a second pass over
			// an already-cleared pointer.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	
	/// <summary>
	/// Carries only an opaque handle value and declares no behaviour of its own.
	/// </summary>
	public class Ckdu_subband
	{
		protected internal IntPtr _kval;
	}

	/// <summary>
	/// Follows the same ownership pattern, except that native memory comes from
	/// ThreadEntityAllocate and must go back through ThreadEntityFree rather than through new and
	/// delete.
	/// </summary>
	public class Ckdu_thread_entity : IDisposable
	{
		
		protected unsafe miremex_thread_entity* _kref;
		
		protected internal bool _natively_owned;
		
		~Ckdu_thread_entity()
		{
			Do_dispose(false);
		}
		
		protected internal unsafe miremex_thread_entity* _get_kref()
		{
			return this._kref;
		}
		
		public unsafe Ckdu_thread_entity()
		{
			this._natively_owned = false;
			// An 80-byte allocation through the thread-entity allocator, which is paired with
			// ThreadEntityFree in the finally block and in Do_dispose.
			miremex_thread_entity* mem = (miremex_thread_entity*)Module1.ThreadEntityAllocate(80uL);
			bool constructed = false;
			miremex_thread_entity* kref;
			try
			{
				if (mem != null)
				{
					kref = Module1.ThreadEntityConstruct(mem);
				}
				else
				{
					kref = null;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.ThreadEntityFree(mem);
				}
			}
			this._kref = kref;
			GC.KeepAlive(this);
		}
		
		protected internal unsafe Ckdu_thread_entity(miremex_thread_entity* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		public unsafe Ckdu_thread_entity get_current_thread_entity()
		{
			// The result is wrapped through the adopting constructor, so it is marked natively
			// owned and disposing it neither destroys nor frees the entity; a null result becomes
			// null.
			miremex_thread_entity* ptr = Module1.ThreadEntityGetCurrent(this._kref);
			if (ptr == null)
			{
				GC.KeepAlive(this);
				return null;
			}
			GC.KeepAlive(this);
			return new Ckdu_thread_entity(ptr);
		}
		
		public unsafe void create()
		{
			// Passes 0 as the affinity, which makes this call the same as create(0).
			Module1.ThreadEntityCreate(this._kref, 0L);
			GC.KeepAlive(this);
		}
		
		public unsafe void create(long cpu_affinity)
		{
			Module1.ThreadEntityCreate(this._kref, cpu_affinity);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool destroy()
		{
			bool result = Module1.ThreadEntityDestroy(this._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int get_num_threads()
		{
			int result = Module1.ThreadEntityGetNumThreads(this._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool add_thread()
		{
			// Forwards 0 as the concurrency, matching add_thread(0).
			bool result = Module1.ThreadEntityAddThread(this._kref, 0);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool add_thread(int thread_concurrency)
		{
			bool result = Module1.ThreadEntityAddThread(this._kref, thread_concurrency);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void acquire_lock(int lock_id)
		{
			// allow_exceptions defaults to true here.
			Module1.ThreadEntityAcquireLock(this._kref, lock_id, true);
			GC.KeepAlive(this);
		}
		
		public unsafe void acquire_lock(int lock_id, [MarshalAs(UnmanagedType.U1)] bool allow_exceptions)
		{
			Module1.ThreadEntityAcquireLock(this._kref, lock_id, allow_exceptions);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool try_lock(int lock_id)
		{
			// Uses the same default of true for allow_exceptions as acquire_lock.
			bool result = Module1.ThreadEntityTryLock(this._kref, lock_id, true);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool try_lock(int lock_id, [MarshalAs(UnmanagedType.U1)] bool allow_exceptions)
		{
			bool result = Module1.ThreadEntityTryLock(this._kref, lock_id, allow_exceptions);
			GC.KeepAlive(this);
			return result;
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_thread_entity* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Makes the same destroy call as destroy() before freeing the memory with the
				// allocator that matches ThreadEntityAllocate.
				Module1.ThreadEntityDestroy(ptr);
				Module1.ThreadEntityFree(ptr);
			}
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// Carries only an opaque handle value.
	/// </summary>
	public class Ckdu_tile
	{
		protected internal IntPtr _kval;
	}
	
	/// <summary>
	/// Carries only an opaque handle value.
	/// </summary>
	public class Ckdu_tile_comp
	{
		protected internal IntPtr _kval;
	}
	
	/// <summary>
	/// Owned instances wrap a 32-byte native directory object that is closed and then deleted on
	/// disposal.
	/// </summary>
	public class Ckdu_tiffdir : IDisposable
	{
		
		protected unsafe miremex_tiffdir* _kref;
		
		protected internal bool _natively_owned;
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool exists()
		{
			// Reads the first byte of the native object directly instead of calling into native
			// code, and treats any non-zero value as existing.
			bool result = *(byte*)this._kref != 0;
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void init([MarshalAs(UnmanagedType.U1)] bool littlendian)
		{
			// bigtiff defaults to false.
			Module1.TiffdirInit(this._kref, littlendian, false);
			GC.KeepAlive(this);
		}
		
		public unsafe void init([MarshalAs(UnmanagedType.U1)] bool littlendian, [MarshalAs(UnmanagedType.U1)] bool bigtiff)
		{
			Module1.TiffdirInit(this._kref, littlendian, bigtiff);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool opendir(Ckdu_compressed_source src)
		{
			// A null source is forwarded as a null pointer, so the native call decides what that
			// means.
			miremex_compressed_source* src_kref;
			if (src == null)
			{
				src_kref = null;
			}
			else
			{
				src_kref = src._get_kref();
			}
			bool result = Module1.TiffdirOpendir(this._kref, src_kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int write_header(Ckdu_compressed_target tgt, long dir_offset)
		{
			// Handles a null target the same way, as a null pointer, and returns the native int
			// unchanged.
			miremex_compressed_target* tgt_kref;
			if (tgt == null)
			{
				tgt_kref = null;
			}
			else
			{
				tgt_kref = tgt._get_kref();
			}
			int result = Module1.TiffdirWriteHeader(this._kref, tgt_kref, dir_offset);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool writedir(Ckdu_compressed_target tgt, long dir_offset)
		{
			miremex_compressed_target* tgt_kref;
			if (tgt == null)
			{
				tgt_kref = null;
			}
			else
			{
				tgt_kref = tgt._get_kref();
			}
			bool result = Module1.TiffdirWritedir(this._kref, tgt_kref, dir_offset);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void close()
		{
			Module1.TiffdirClose(this._kref);
			GC.KeepAlive(this);
		}
		
		public unsafe long get_dirlength()
		{
			long result = Module1.TiffdirGetDirlength(this._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe long get_taglength(long tag_type)
		{
			// The long tag is narrowed to uint and keeps only its low 32 bits, so 0x1_0000_0110
			// becomes 0x110 and -1 becomes 0xFFFFFFFF; the other tag methods narrow the same way.
			long result = Module1.TiffdirGetTaglength(this._kref, (uint)tag_type);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int get_fieldlength(long tag_type)
		{
			int result = Module1.TiffdirGetFieldlength(this._kref, (uint)tag_type);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool delete_tag(long tag_type)
		{
			bool result = Module1.TiffdirDeleteTag(this._kref, (uint)tag_type);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe long open_tag(long tag_type)
		{
			long result = Module1.TiffdirOpenTag(this._kref, (uint)tag_type);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void create_tag(long tag_type)
		{
			Module1.TiffdirCreateTag(this._kref, (uint)tag_type);
			GC.KeepAlive(this);
		}
		
		public unsafe void copy_tag(Ckdu_tiffdir src, long tag_type)
		{
			// Reads src._kref directly, so a null src throws NullReferenceException before any
			// native call is made.
			Module1.TiffdirCopyTag(this._kref, src._kref, (uint)tag_type);
			GC.KeepAlive(this);
		}
		
		~Ckdu_tiffdir()
		{
			Do_dispose(false);
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_tiffdir* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Closes the directory before deleting it, the same call that close() makes.
				Module1.TiffdirClose(ptr);
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe miremex_tiffdir* _get_kref()
		{
			return this._kref;
		}
		
		public unsafe Ckdu_tiffdir()
		{
			this._natively_owned = false;
			// Raw 32-byte allocation that TiffdirConstruct builds in place.
			miremex_tiffdir* mem = (miremex_tiffdir*)Module1.@new(32uL);
			bool constructed = false;
			miremex_tiffdir* kref;
			try
			{
				if (mem != null)
				{
					kref = Module1.TiffdirConstruct(mem);
				}
				else
				{
					kref = null;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(mem);
				}
			}
			this._kref = kref;
			GC.KeepAlive(this);
		}
		
		protected internal unsafe Ckdu_tiffdir(miremex_tiffdir* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public partial class Ckdu_window : IDisposable
	{
		
		/// <summary>
		/// Points at a 152-byte native window; the region lies at offset 0 and the resolution at
		/// offset 16, which the property getters below depend on.
		/// </summary>
		protected unsafe miremex_window* _kref;
		
		protected internal bool _natively_owned;
		
		~Ckdu_window()
		{
			Do_dispose(false);
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_window* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Runs the native destructor before freeing the memory.
				Module1.WindowDestruct(ptr);
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe miremex_window* _get_kref()
		{
			return this._kref;
		}
		
		public unsafe Ckdu_window()
		{
			this._natively_owned = false;
			// Raw 152-byte allocation that WindowConstruct builds in place.
			miremex_window* mem = (miremex_window*)Module1.@new(152uL);
			bool constructed = false;
			miremex_window* kref;
			try
			{
				if (mem != null)
				{
					kref = Module1.WindowConstruct(mem);
				}
				else
				{
					kref = null;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(mem);
				}
			}
			this._kref = kref;
			GC.KeepAlive(this);
		}
		
		protected internal unsafe Ckdu_window(miremex_window* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		public unsafe void init()
		{
			Module1.WindowInit(this._kref);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool is_empty()
		{
			bool result = Module1.WindowIsEmpty(this._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void copy_from(Ckdu_window src)
		{
			// copy_expansions defaults to false; a null src throws NullReferenceException when
			// src._kref is read.
			Module1.WindowCopyFrom(this._kref, src._kref, false);
			GC.KeepAlive(this);
		}
		
		public unsafe void copy_from(Ckdu_window src, [MarshalAs(UnmanagedType.U1)] bool copy_expansions)
		{
			Module1.WindowCopyFrom(this._kref, src._kref, copy_expansions);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool metareq_contains(Ckdu_window rhs)
		{
			bool result;
			// A null rhs throws NullReferenceException here, as it does in equals and contains.
			result = Module1.WindowMetareqContains(this._kref, rhs._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool equals(Ckdu_window rhs)
		{
			bool result;
			result = Module1.WindowEquals(this._kref, rhs._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool contains(Ckdu_window rhs)
		{
			bool result;
			result = Module1.WindowContains(this._kref, rhs._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe Ckdu_range_set create_context_expansion(int which)
		{
			// A null native result gives null instead of a wrapper.
			miremex_range_set* ptr = Module1.WindowCreateContextExpansion(this._kref, which);
			if (ptr == null)
			{
				GC.KeepAlive(this);
				return null;
			}
			GC.KeepAlive(this);
			return new Ckdu_range_set(ptr);
		}
		
		public unsafe void init_metareq()
		{
			Module1.WindowInitMetareq(this._kref);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type)
		{
			// Forwards these defaults: qualifier 14, priority false, byte_limit int.MaxValue,
			// recurse false, root_bin_id 0 and max_depth int.MaxValue; each longer overload
			// replaces the next of these in that order, and box_type is narrowed to uint.
			Module1.WindowAddMetareq(this._kref, (uint)box_type, 14, false, int.MaxValue, false, 0L, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, false, int.MaxValue, false, 0L, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier, [MarshalAs(UnmanagedType.U1)] bool priority)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, priority, int.MaxValue, false, 0L, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier, [MarshalAs(UnmanagedType.U1)] bool priority, int byte_limit)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, priority, byte_limit, false, 0L, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier, [MarshalAs(UnmanagedType.U1)] bool priority, int byte_limit, [MarshalAs(UnmanagedType.U1)] bool recurse)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, priority, byte_limit, recurse, 0L, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier, [MarshalAs(UnmanagedType.U1)] bool priority, int byte_limit, [MarshalAs(UnmanagedType.U1)] bool recurse, long root_bin_id)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, priority, byte_limit, recurse, root_bin_id, int.MaxValue);
			GC.KeepAlive(this);
		}
		
		public unsafe void add_metareq(long box_type, int qualifier, [MarshalAs(UnmanagedType.U1)] bool priority, int byte_limit, [MarshalAs(UnmanagedType.U1)] bool recurse, long root_bin_id, int max_depth)
		{
			Module1.WindowAddMetareq(this._kref, (uint)box_type, qualifier, priority, byte_limit, recurse, root_bin_id, max_depth);
			GC.KeepAlive(this);
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		public unsafe Ckdu_dims __property_get_region()
		{
			// The region is the window's first field; the wrapper aliases it, so writes through it
			// change the window.
			Ckdu_dims result = new Ckdu_dims((miremex_dims*)this._kref);
			GC.KeepAlive(this);
			return result;
		}
		
		/// <summary>
		/// Each call builds a new wrapper over the same offset, so separate reads alias the same
		/// native memory and are meaningful only while this window still holds its pointer.
		/// </summary>
		public unsafe Ckdu_coords __property_get_resolution()
		{
			// The resolution follows the 16-byte region.
			Ckdu_coords result = new Ckdu_coords((miremex_coords*)((byte*)this._kref + 16));
			GC.KeepAlive(this);
			return result;
		}
		
		public Ckdu_coords resolution
		{
			get
			{
				return this.__property_get_resolution();
			}
		}
		
		public Ckdu_dims region
		{
			get
			{
				return this.__property_get_region();
			}
		}
	}

	/// <summary>
	/// Declares only the adopting constructor, so instances wrap existing native preferences and
	/// start out marked natively owned.
	/// </summary>
	public class Ckdu_window_prefs : IDisposable
	{
		
		protected unsafe miremex_window_prefs* _kref;
		
		protected internal bool _natively_owned;
		
		~Ckdu_window_prefs()
		{
			Do_dispose(false);
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_window_prefs* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Resets the preferences through the init call before deleting them.
				Module1.WindowPrefsInit(ptr);
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe miremex_window_prefs* _get_kref()
		{
			return this._kref;
		}
		
		protected internal unsafe Ckdu_window_prefs(miremex_window_prefs* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		public unsafe void init()
		{
			Module1.WindowPrefsInit(this._kref);
			GC.KeepAlive(this);
		}
		
		public unsafe int get_colour_description_priority(int space, int prec, byte approx)
		{
			// space is cast straight to the native colour-space enumeration, with no range check
			// made here.
			int result = Module1.WindowPrefsGetColourDescriptionPriority(this._kref, (jp2_colour_space)space, prec, approx);
			GC.KeepAlive(this);
			return result;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	
	public partial class Ckdu_worker : IDisposable
	{
		
		/// <summary>
		/// Native worker pointer, cleared by Do_dispose.
		/// </summary>
		protected unsafe miremex_worker* _kref;
		
		protected internal bool _natively_owned;
		
		~Ckdu_worker()
		{
			Do_dispose(false);
		}
		
		protected internal unsafe miremex_worker* _get_kref()
		{
			return this._kref;
		}
		
		protected internal unsafe Ckdu_worker(miremex_worker* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_worker* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Deletes the worker without a prior native cleanup call.
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public class Cmj2_source : IDisposable
	{

		/// <summary>
		/// Points at an 8-byte native object whose single field the constructor sets to zero and
		/// exists() reads.
		/// </summary>
		protected unsafe mj2_source* _kref;
		
		protected internal bool _natively_owned;
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool exists()
		{
			// A freshly constructed source still holds the zero written by the constructor, so it
			// reports false here.
			bool result = *(long*)this._kref != 0L;
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int open(Cjp2_family_src src)
		{
			jp2_family_src* src_kref;
			if (src == null)
			{
				src_kref = null;
			}
			else
			{
				src_kref = src._get_kref();
			}
			// return_if_incompatible defaults to false.
			int result = Module1.Mj2SourceOpen(this._kref, src_kref, false);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int open(Cjp2_family_src src, [MarshalAs(UnmanagedType.U1)] bool return_if_incompatible)
		{
			jp2_family_src* src_kref;
			if (src == null)
			{
				src_kref = null;
			}
			else
			{
				src_kref = src._get_kref();
			}
			int result = Module1.Mj2SourceOpen(this._kref, src_kref, return_if_incompatible);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void close()
		{
			Module1.Mj2SourceClose(this._kref);
			GC.KeepAlive(this);
		}
		
		public unsafe Cjp2_family_src get_ultimate_src()
		{
			jp2_family_src* ptr = Module1.Mj2SourceGetUltimateSrc(this._kref);
			if (ptr == null)
			{
				GC.KeepAlive(this);
				return null;
			}
			GC.KeepAlive(this);
			return new Cjp2_family_src(ptr);
		}
		
		public unsafe long get_next_track(long prev_track_idx)
		{
			// The index is narrowed to uint, keeping its low 32 bits; -1 is passed as 0xFFFFFFFF.
			long result = Module1.Mj2SourceGetNextTrack(this._kref, (uint)prev_track_idx);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe int get_track_type(long track_idx)
		{
			int result = Module1.Mj2SourceGetTrackType(this._kref, (uint)track_idx);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe Cmj2_video_source access_video_track(long track_idx)
		{
			// The same narrowing applies here; a null track pointer gives null.
			mj2_video_source* ptr = Module1.Mj2SourceAccessVideoTrack(this._kref, (uint)track_idx);
			if (ptr == null)
			{
				GC.KeepAlive(this);
				return null;
			}
			GC.KeepAlive(this);
			return new Cmj2_video_source(ptr);
		}
		
		~Cmj2_source()
		{
			Do_dispose(false);
		}
		
		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			mj2_source* ptr = this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				// Closes the source before deleting it, the same call that close() makes.
				Module1.Mj2SourceClose(ptr);
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe mj2_source* _get_kref()
		{
			return this._kref;
		}
		
		public unsafe Cmj2_source()
		{
			this._natively_owned = false;
			// Allocates 8 bytes and, instead of calling a native constructor, zeroes the single
			// field directly and uses the memory as the object.
			mj2_source* mem = (mj2_source*)Module1.@new(8uL);
			bool constructed = false;
			mj2_source* kref;
			try
			{
				if (mem != null)
				{
					*(long*)mem = 0L;
					kref = mem;
				}
				else
				{
					kref = null;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(mem);
				}
			}
			this._kref = kref;
			GC.KeepAlive(this);
		}
		
		protected internal unsafe Cmj2_source(mj2_source* _existing_kref)
		{
			this._kref = _existing_kref;
			this._natively_owned = true;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Do_dispose(true);
			}
			else
			{
				this.Do_dispose(false);
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	
	/// <summary>
	/// Carries only an opaque handle value.
	/// </summary>
	public class Cmj2_target
	{
		protected internal IntPtr _kval;
	}
	
	public class Cads_params : Ckdu_params
	{
		/// <summary>
		/// Reinterprets the pointer inherited from the base class as the specific parameter type,
		/// with no check; the other parameter classes below do the same.
		/// </summary>
		protected internal unsafe ads_params* _get_kref()
		{
			return (ads_params*)this._kref;
		}
	}
	
	public class Catk_params : Ckdu_params
	{
		protected internal unsafe atk_params* _get_kref()
		{
			return (atk_params*)this._kref;
		}
	}
	
	public class Ccod_params : Ckdu_params
	{
		protected internal unsafe cod_params* _get_kref()
		{
			return (cod_params*)this._kref;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public bool is_valid_decomp_terminator(int val)
		{
			// The result depends only on val, because the native call is never given this object's
			// pointer.
			bool result = Module1.CodParamsIsValidDecompTerminator(val);
			GC.KeepAlive(this);
			return result;
		}
		
		public int transpose_decomp(int val)
		{
			// Like the validity check, this transposes val alone, without reference to this
			// object.
			int result = Module1.CodParamsTransposeDecomp(val);
			GC.KeepAlive(this);
			return result;
		}
	}
	
	public class Ccrg_params : Ckdu_params
	{
		protected internal unsafe crg_params* _get_kref()
		{
			return (crg_params*)this._kref;
		}
	}
	
	public class Cdfs_params : Ckdu_params
	{
		protected internal unsafe dfs_params* _get_kref()
		{
			return (dfs_params*)this._kref;
		}
	}

	public partial class Cjp2_input_box : Ckdu_compressed_source
	{
		protected internal unsafe jp2_input_box* _get_kref()
		{
			// Reinterprets the base class's KRef as an input box with no check.
			return (jp2_input_box*)this.KRef;
		}
		
		public unsafe Cjp2_input_box()
		{
			// Builds the native box in place at KRef once the base constructor has run.
			MiremexNative.jp2_input_box_construct((jp2_input_box*)this.KRef);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public bool open(Cjp2_family_src src)
		{
			// Supplies a freshly built default locator, so open(src) behaves like open(src, new
			// Cjp2_locator()).
			Cjp2_locator loc = new Cjp2_locator();
			return this.open(src, loc);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool open(Cjp2_family_src src, Cjp2_locator locator)
		{
			jp2_family_src* src_kref;
			if (src == null)
			{
				src_kref = null;
			}
			else
			{
				src_kref = src._get_kref();
			}
			// A null locator is passed as a null pointer, whereas the one-argument open always
			// supplies a locator.
			jp2_locator* locator_kref;
			if (locator == null)
			{
				locator_kref = null;
			}
			else
			{
				locator_kref = locator._get_kref();
			}
			bool result = MiremexNative.jp2_input_box_open((jp2_input_box*)this.KRef, src_kref, locator_kref);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe long get_box_bytes()
		{
			long result = Module1.InputBoxGetBoxBytes((jp2_input_box*)this.KRef);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool is_complete()
		{
			bool result = Module1.InputBoxIsComplete((jp2_input_box*)this.KRef);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public bool set_codestream_scope(long codestream_id)
		{
			// need_main_header defaults to true.
			return this.set_codestream_scope(codestream_id, true);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool set_codestream_scope(long codestream_id, [MarshalAs(UnmanagedType.U1)] bool need_main_header)
		{
			bool result = MiremexNative.jp2_input_box_set_codestream_scope((jp2_input_box*)this.KRef, codestream_id, need_main_header);
			GC.KeepAlive(this);
			return result;
		}
	}
	
	public partial class Cjp2_output_box : Ckdu_compressed_target
	{
		protected internal unsafe jp2_output_box* _get_kref()
		{
			return (jp2_output_box*)this.KRef;
		}
		
		public unsafe Cjp2_output_box()
		{
			// Builds the native box in place at KRef once the base constructor has run.
			MiremexNative.jp2_output_box_construct((jp2_output_box*)this.KRef);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Adopts an existing box by handing the pointer to the base class as a compressed target.
		/// </summary>
		protected internal unsafe Cjp2_output_box(jp2_output_box* _existing_kref) : base((miremex_compressed_target*)_existing_kref)
		{
		}
		
		public void open(Cjp2_output_box super_box, long box_type)
		{
			// rubber_length defaults to false, as it does in the other short open overloads.
			this.open(super_box, box_type, false);
		}
		
		public unsafe void open(Cjp2_output_box super_box, long box_type, [MarshalAs(UnmanagedType.U1)] bool rubber_length)
		{
			jp2_output_box* super_kref;
			if (super_box == null)
			{
				super_kref = null;
			}
			else
			{
				super_kref = super_box._get_kref();
			}
			// A null super_box is forwarded as a null pointer; the pointer's type selects which
			// native open overload runs.
			MiremexNative.jp2_output_box_open((jp2_output_box*)this.KRef, super_kref, box_type, rubber_length);
			GC.KeepAlive(this);
		}
		
		public void open(Cjp2_family_tgt tgt, long box_type)
		{
			this.open(tgt, box_type, false);
		}
		
		public unsafe void open(Cjp2_family_tgt tgt, long box_type, [MarshalAs(UnmanagedType.U1)] bool rubber_length)
		{
			jp2_family_tgt* tgt_kref;
			if (tgt == null)
			{
				tgt_kref = null;
			}
			else
			{
				tgt_kref = tgt._get_kref();
			}
			MiremexNative.jp2_output_box_open((jp2_output_box*)this.KRef, tgt_kref, box_type, rubber_length);
			GC.KeepAlive(this);
		}
		
		public void open_next(long box_type)
		{
			this.open_next(box_type, false);
		}
		
		public unsafe void open_next(long box_type, [MarshalAs(UnmanagedType.U1)] bool rubber_length)
		{
			MiremexNative.jp2_output_box_open_next((jp2_output_box*)this.KRef, box_type, rubber_length);
			GC.KeepAlive(this);
		}
		
		public unsafe long get_box_length()
		{
			long result = Module1.OutputBoxGetBoxLength((jp2_output_box*)this.KRef);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe int get_header_length()
		{
			int result = Module1.OutputBoxGetHeaderLength((jp2_output_box*)this.KRef);
			GC.KeepAlive(this);
			return result;
		}
		
		public unsafe void set_rubber_length()
		{
			Module1.OutputBoxSetRubberLength((jp2_output_box*)this.KRef);
			GC.KeepAlive(this);
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool write(short word)
		{
			// The short is reinterpreted as ushort, so -2 is written as 0xFFFE.
			bool result = Module1.WriteBoxUnsignedWord((jp2_output_box*)this.KRef, (ushort)word);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool write(int dword)
		{
			// The int is reinterpreted as uint, so -1 is written as 0xFFFFFFFF.
			bool result = Module1.WriteBoxUnsignedDword((jp2_output_box*)this.KRef, (uint)dword);
			GC.KeepAlive(this);
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool write(long dword)
		{
			// The long is narrowed to its low 32 bits, so 0x1_0000_0002 writes 2 through the same
			// native call as write(int).
			bool result = Module1.WriteBoxUnsignedDword((jp2_output_box*)this.KRef, (uint)dword);
			GC.KeepAlive(this);
			return result;
		}
	}
	
	public class Cjp2_threadsafe_family_src : Cjp2_family_src
	{
		/// <summary>
		/// Reinterprets the inherited KRef as the thread-safe source type with no check.
		/// </summary>
		protected internal unsafe jp2_threadsafe_family_src* _get_kref()
		{
			return (jp2_threadsafe_family_src*)this.KRef;
		}
	}

	public class Ckdu_analysis : Ckdu_push_ifc
	{
		/// <summary>
		/// Replaces the base release: it honours the same ownership flag and clears the shared
		/// pointer first, then deletes the memory as an analysis object without a prior native
		/// cleanup call.
		/// </summary>
		protected override unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			miremex_analysis* ptr = (miremex_analysis*)this._kref;
			this._kref = null;
			if (!this._natively_owned && ptr != null)
			{
				Module1.delete(ptr);
			}
			GC.KeepAlive(this);
		}
		
		protected internal unsafe miremex_analysis* _get_kref()
		{
			return (miremex_analysis*)this._kref;
		}
	}
}
