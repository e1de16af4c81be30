/*
 * Wraps a native synthesis object and deletes it on disposal when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_synthesis : Ckdu_pull_ifc
    {
        protected internal unsafe miremex_synthesis* _get_kref()
        {
            return ((miremex_synthesis*)this._kref);
        }
        protected override unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
        {
            miremex_synthesis* native_kref = (miremex_synthesis*)this._kref;
            // Nulling _kref before deleting keeps a repeated dispose from freeing the object
            // twice; natively owned objects are left alive.
            this._kref = null;
            if ((!(this._natively_owned)) && (!(native_kref == null)))
                Module1.delete(native_kref);
            GC.KeepAlive(this);
        }
    }
}
