/*
 * Builds a compressed target whose native delegator calls back into managed overrides. By default
 * it refuses rewriting and ignores size hints.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_compressed_target_nonnative : Ckdu_compressed_target
    {
        protected internal unsafe miremex_compressed_target_nonnative* _get_kref()
        {
            return ((miremex_compressed_target_nonnative*)this.KRef);
        }
        /// <summary>
        /// The native object is a delegator whose slot holds this object, so the core writes
        /// through the overrides below.
        /// </summary>
        public unsafe Ckdu_compressed_target_nonnative() : base((miremex_compressed_target*)MiremexNative.miremex_compressed_target_nonnative_construct((_aux_delegator__miremex_compressed_target_nonnative*)Module1.@new((ulong)sizeof(_aux_delegator__miremex_compressed_target_nonnative))))
        {
            // Marked as not natively owned because the delegator block was allocated here.
            this._natively_owned = false;
            // The slot is inside the delegator just constructed, so registration has to follow
            // construction.
            Module1.SetCompressedTarget(Module1.AllocCompressedTargetSlot(&((_aux_delegator__miremex_compressed_target_nonnative*)this.KRef)->slot), this);
            GC.KeepAlive(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool start_rewrite(long backtrack)
        {
            // Rewriting fails by default: both start_rewrite and end_rewrite return false.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool end_rewrite()
        {
            return false;
        }
        public override void set_target_size(long num_bytes)
        {
            // Ignores num_bytes.
            return;
        }
        /// <summary>
        /// A new virtual; the default returns false for any num_bytes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool post_write(int num_bytes)
        {
            return false;
        }
    }
}
