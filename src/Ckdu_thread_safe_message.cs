/*
 * Wraps a native thread-safe message whose managed overrides of flush and start_message both do
 * nothing.
 */
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_thread_safe_message : Ckdu_message
    {
        protected internal unsafe miremex_thread_safe_message* _get_kref()
        {
            return ((miremex_thread_safe_message*)this._kref);
        }
        public void flush()
        {
            // Reaches the empty flush(bool) below unless a subclass overrides it.
            this.flush(false);
            return;
        }
        public override void flush([MarshalAs(UnmanagedType.U1)] bool end_of_message)
        {
            // Ignores end_of_message.
            return;
        }
        public override void start_message()
        {
            return;
        }
    }
}
