using System;

namespace galsaza
{
    public class Ckdu_message_formatter : Ckdu_message
    {
        protected internal unsafe miremex_message_formatter* _get_kref()
        {
            return ((miremex_message_formatter*)this._kref);
        }
        public unsafe void set_master_indent(int val)
        {
            Module1.bum((miremex_message_formatter*)this._kref, val);
            GC.KeepAlive(this);
        }
        public void flush()
        {
            // Calls the one-argument flush with false.
            this.flush(false);
            return;
        }
    }
}
