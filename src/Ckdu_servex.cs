/*
 * Wraps a native servex object. close forwards to Module1.bvj and trim_resources to Module1.bvk,
 * each followed by GC.KeepAlive.
 */
using System;

namespace galsaza
{
    public class Ckdu_servex : Ckdu_serve_target
    {
        protected internal unsafe miremex_servex* _get_kref()
        {
            return ((miremex_servex*)this._kref);
        }
        public unsafe void close()
        {
            Module1.bvj((miremex_servex*)this._kref);
            GC.KeepAlive(this);
        }
        public unsafe void trim_resources()
        {
            Module1.bvk((miremex_servex*)this._kref);
            GC.KeepAlive(this);
        }
    }
}
