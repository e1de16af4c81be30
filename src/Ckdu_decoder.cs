/*
 * Wraps a native decoder and deletes it on disposal when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_decoder : Ckdu_pull_ifc
    {
        protected internal unsafe miremex_decoder* _get_kref()
        {
            return ((miremex_decoder*)this._kref);
        }
        protected override unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
        {
            miremex_decoder* native_kref = (miremex_decoder*)this._kref;
            // _kref is cleared before deletion, so a repeated call finds null and deletes nothing.
            // Natively owned objects are only detached, never deleted.
            this._kref = null;
            if ((!(this._natively_owned)) && (!(native_kref == null)))
                Module1.delete(native_kref);
            GC.KeepAlive(this);
        }
    }
}
