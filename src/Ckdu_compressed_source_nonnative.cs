/*
 * Builds a compressed source whose native delegator calls back into managed overrides. By default
 * it reports no capabilities and refuses seeking and scoping.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_compressed_source_nonnative : Ckdu_compressed_source
    {
        protected internal unsafe miremex_compressed_source_nonnative* _get_kref()
        {
            return ((miremex_compressed_source_nonnative*)this.KRef);
        }
        /// <summary>
        /// The native object is a delegator whose slot holds this object, so the core reads
        /// through the overrides below.
        /// </summary>
        public unsafe Ckdu_compressed_source_nonnative() : base((miremex_compressed_source*)MiremexNative.miremex_compressed_source_nonnative_construct((_aux_delegator__miremex_compressed_source_nonnative*)Module1.@new((ulong)sizeof(_aux_delegator__miremex_compressed_source_nonnative))))
        {
            // The delegator block was allocated here, so the wrapper marks it as not natively
            // owned.
            this._natively_owned = false;
            // The slot sits inside the delegator just constructed, so registration must come after
            // construction.
            Module1.SetCompressedSource(Module1.AllocCompressedSourceSlot(&((_aux_delegator__miremex_compressed_source_nonnative*)this.KRef)->slot), this);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Returns 0, reporting no capabilities; subclasses replace this along with seek and
        /// get_pos.
        /// </summary>
        public override int get_capabilities()
        {
            return 0;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool seek(long offset)
        {
            // Seeking fails by default, and get_pos below always reports 0.
            return false;
        }
        public override long get_pos()
        {
            return 0L;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool set_tileheader_scope(int tnum, int num_tiles)
        {
            // Both scope setters fail for every argument by default.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool set_precinct_scope(long unique_id)
        {
            return false;
        }
        /// <summary>
        /// A new virtual rather than an override; the default returns 0 for any num_bytes.
        /// </summary>
        public virtual int post_read(int num_bytes)
        {
            return 0;
        }
    }
}
