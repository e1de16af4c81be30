/*
 * Wraps a native cache of databins that this class either builds itself or adopts from an existing
 * native pointer. Most methods pass KRef and their arguments to a single Module1 call and then
 * call GC.KeepAlive, so the wrapper and its native object stay reachable until the call returns.
 * Optional outputs use a one-element array: pass one to receive a value, or null to skip it.
 * Overloads with fewer parameters fill in defaults and forward to the longest overload.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_cache : Ckdu_compressed_source
    {
        /// <summary>
        /// Reinterprets KRef as the cache type; nothing checks that the native object really is
        /// one.
        /// </summary>
        protected internal unsafe miremex_cache* _get_kref()
        {
            return ((miremex_cache*)this.KRef);
        }
        /// <summary>
        /// The native side is a cache delegator whose slot holds this wrapper, so the native cache
        /// calls the overridable acquire_lock / release_lock.
        /// </summary>
        public unsafe Ckdu_cache() : base((miremex_compressed_source*)MiremexNative.miremex_cache_construct((_aux_delegator__miremex_cache*)Module1.@new((ulong)sizeof(_aux_delegator__miremex_cache))))
        {
            // The delegator block was allocated by this constructor, so the native object is
            // marked as not natively owned.
            this._natively_owned = false;
            // The slot lives inside the delegator block just built, so this registration works
            // only for objects made by this constructor; the adopting constructor below skips it.
            Module1.SetCache(Module1.AllocCacheSlot(&((_aux_delegator__miremex_cache*)this.KRef)->slot), this);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Adopts an existing native cache: no memory is allocated, no slot is registered, and
        /// _natively_owned keeps whatever value the base gives it.
        /// </summary>
        protected internal unsafe Ckdu_cache(miremex_cache* _existing_kref) : base((miremex_compressed_source*)_existing_kref)
        {
        }
        /// <summary>
        /// Forwards this cache and the other cache's native pointer to Module1.caf; a null existing
        /// is sent as a null pointer.
        /// </summary>
        public unsafe void attach_to(Ckdu_cache existing)
        {
            miremex_cache* native_existing;
            if (existing == null)
                native_existing = null;
            else
                native_existing = (miremex_cache*)existing.KRef;
            Module1.caf((miremex_cache*)this.KRef, native_existing);
            GC.KeepAlive(this);
        }
        public void add_to_databin(int databin_class, long codestream_id, long databin_id, byte[] data, int offset, int num_bytes, [MarshalAs(UnmanagedType.U1)] bool is_final)
        {
            // Defaults: add_as_most_recent is true and mark_if_augmented is false.
            this.add_to_databin(databin_class, codestream_id, databin_id, data, offset, num_bytes, is_final, true, false);
            return;
        }
        /// <param name="is_final">
        /// Indicates whether or not the data provided is the last content
        /// to be added for the indicated databin.
        /// </param>
        public void add_to_databin(int databin_class, long codestream_id, long databin_id, byte[] data, int offset, int num_bytes, [MarshalAs(UnmanagedType.U1)] bool is_final, [MarshalAs(UnmanagedType.U1)] bool add_as_most_recent)
        {
            // Only mark_if_augmented is defaulted here, to false.
            this.add_to_databin(databin_class, codestream_id, databin_id, data, offset, num_bytes, is_final, add_as_most_recent, false);
            return;
        }
        public unsafe void add_to_databin(int databin_class, long codestream_id, long databin_id, byte[] data, int offset, int num_bytes, [MarshalAs(UnmanagedType.U1)] bool is_final, [MarshalAs(UnmanagedType.U1)] bool add_as_most_recent, [MarshalAs(UnmanagedType.U1)] bool mark_if_augmented)
        {
            // Pins data so the garbage collector can't move it during the native call; a null or
            // zero-length array yields a null pointer. There is no managed range check on offset
            // and num_bytes, which reach native code unchanged.
            fixed (byte* native_data = data)
            {
                Module1.CacheAddToDatabin((miremex_cache*)this.KRef, databin_class, codestream_id, databin_id, native_data, offset, num_bytes, is_final, add_as_most_recent, mark_if_augmented);
            }
            GC.KeepAlive(this);
        }
        public int get_databin_length(int databin_class, long codestream_id, long databin_id)
        {
            // Passes no output array, so the completeness flag is dropped.
            bool[] complete_record_out = default(bool[]);
            return this.get_databin_length(databin_class, codestream_id, databin_id, complete_record_out);
        }
        public unsafe int get_databin_length(int databin_class, long codestream_id, long databin_id, bool[] complete_record_out)
        {
            // Native code writes the completeness flag through this local's address; if nothing is
            // written, it stays false.
            bool complete = false;
            int length = Module1.CacheGetDatabinLength((miremex_cache*)this.KRef, databin_class, codestream_id, databin_id, &complete);
            GC.KeepAlive(this);
            // Only element 0 is written, so a zero-length array throws IndexOutOfRangeException,
            // while a null array is simply skipped.
            if (complete_record_out != null)
                complete_record_out[0] = complete;
            return length;
        }
        public long get_next_lru_databin(int databin_class, long codestream_id, long databin_id)
        {
            // Both LRU and MRU short overloads walk with only_if_marked false.
            return this.get_next_lru_databin(databin_class, codestream_id, databin_id, false);
        }
        public long get_next_mru_databin(int databin_class, long codestream_id, long databin_id)
        {
            return this.get_next_mru_databin(databin_class, codestream_id, databin_id, false);
        }
        public unsafe long get_next_lru_databin(int databin_class, long codestream_id, long databin_id, [MarshalAs(UnmanagedType.U1)] bool only_if_marked)
        {
            // The native result is returned unchanged as a long id.
            long next_id = Module1.CacheGetNextLruDatabin((miremex_cache*)this.KRef, databin_class, codestream_id, databin_id, only_if_marked);
            GC.KeepAlive(this);
            return next_id;
        }
        public unsafe long get_next_mru_databin(int databin_class, long codestream_id, long databin_id, [MarshalAs(UnmanagedType.U1)] bool only_if_marked)
        {
            long next_id = Module1.CacheGetNextMruDatabin((miremex_cache*)this.KRef, databin_class, codestream_id, databin_id, only_if_marked);
            GC.KeepAlive(this);
            return next_id;
        }
        /// <summary>
        /// The default does nothing, so no locking happens unless a subclass overrides both this
        /// and release_lock.
        /// </summary>
        public virtual void acquire_lock()
        {
            return;
        }
        public virtual void release_lock()
        {
            return;
        }
        public unsafe long get_peak_cache_memory()
        {
            // Passes the native result through unchanged; get_transferred_bytes below does the
            // same for one databin class.
            long num_bytes = Module1.cag((miremex_cache*)this.KRef);
            GC.KeepAlive(this);
            return num_bytes;
        }
        public unsafe long get_transferred_bytes(int databin_class)
        {
            long num_bytes = Module1.cah((miremex_cache*)this.KRef, databin_class);
            GC.KeepAlive(this);
            return num_bytes;
        }
    }
}
