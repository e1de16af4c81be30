using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Cjp2_source : Cjp2_input_box
    {
        protected internal unsafe jp2_source* _get_kref()
        {
            return ((jp2_source*)this.KRef);
        }
        public unsafe Cjp2_source()
        {
            // The base made a plain input box; the native object becomes a JP2 source.
            MiremexNative.jp2_source_construct((jp2_source*)this.KRef);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The <c>Cjp2_locator</c> argument is a default-constructed <c>Cjp2_locator</c>.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool open(Cjp2_family_src src)
        {
            // A fresh locator is created on every call, so the box is opened at the default
            // position.
            Cjp2_locator locator = new Cjp2_locator();
            return this.open(src, locator);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool read_header()
        {
            // Returns false while header data is not yet available, so callers may retry.
            bool ret = Module1.bnk((jp2_source*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
    }
}
