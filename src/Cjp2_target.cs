using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Cjp2_target : Cjp2_output_box
    {
        protected internal unsafe jp2_target* _get_kref()
        {
            return ((jp2_target*)this.KRef);
        }
        public unsafe Cjp2_target()
        {
            // The base made a plain output box; the native object becomes a JP2 target.
            MiremexNative.jp2_target_construct((jp2_target*)this.KRef);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Inherited from <c>Cjp2_output_box::open</c>.
        /// </summary>
        public void open(Cjp2_output_box super_box, long box_type)
        {
            // The false is the default for the final argument of the full overload.
            this.open(super_box, box_type, false);
        }
        /// <summary>
        /// Inherited from <c>Cjp2_output_box::open</c>.
        /// </summary>
        public void open(Cjp2_family_tgt tgt, long box_type)
        {
            this.open(tgt, box_type, false);
        }
        public unsafe void write_header()
        {
            // Header must be written before a codestream is opened.
            Module1.byr((jp2_target*)this.KRef);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// <para>
        /// The opening default is to write a rubber-length codestream into a
        /// <c>jp2c</c> box.
        /// </para>
        /// </summary>
        public unsafe void open_codestream()
        {
            // Same as passing true to the overload below.
            Module1.bys((jp2_target*)this.KRef, true);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// <para>
        /// The opening default is to write a rubber-length codestream into a
        /// <c>jp2c</c> box.
        /// </para>
        /// </summary>
        public unsafe void open_codestream([MarshalAs(UnmanagedType.U1)] bool rubber_length)
        {
            // With false the codestream length must be fixed when the box is written.
            Module1.bys((jp2_target*)this.KRef, rubber_length);
            GC.KeepAlive(this);
        }
    }
}
