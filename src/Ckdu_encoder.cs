/*
 * Wraps a native encoder and deletes it on disposal when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_encoder : Ckdu_push_ifc
    {
        protected internal unsafe miremex_encoder* _get_kref()
        {
            return ((miremex_encoder*)this._kref);
        }
        protected override unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
        {
            miremex_encoder* native_kref = (miremex_encoder*)this._kref;
            // Clearing _kref first makes a second call a no-op. A natively owned encoder is
            // detached without being deleted.
            this._kref = null;
            if ((!(this._natively_owned)) && (!(native_kref == null)))
                Module1.delete(native_kref);
            GC.KeepAlive(this);
        }
    }
}
