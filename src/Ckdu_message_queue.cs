/*
 * Wraps a native message queue. Its flush() reaches Ckdu_thread_safe_message's flush(bool), which
 * does nothing unless overridden further.
 */
namespace galsaza
{
    public class Ckdu_message_queue : Ckdu_thread_safe_message
    {
        protected internal unsafe miremex_message_queue* _get_kref()
        {
            return ((miremex_message_queue*)this._kref);
        }
        public void flush()
        {
            this.flush(false);
            return;
        }
    }
}
