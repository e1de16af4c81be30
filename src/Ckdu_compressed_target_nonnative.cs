using System.Runtime.InteropServices;

namespace galsaza
{
    /// <summary>
    /// Base for targets written in managed code; rewriting and sizing are refused or ignored by
    /// default.
    /// </summary>
    public class Ckdu_compressed_target_nonnative : Ckdu_compressed_target
    {
        protected internal unsafe miremex_compressed_target_nonnative* _get_kref()
        {
            return ((miremex_compressed_target_nonnative*)this.KRef);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool start_rewrite(long backtrack)
        {
            // False tells callers backtracking is not available.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool end_rewrite()
        {
            return false;
        }
        public override void set_target_size(long num_bytes)
        {
            // The size hint is ignored here.
            return;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool post_write(int num_bytes)
        {
            // Returns false until a subclass accepts the written bytes.
            return false;
        }
    }
}
