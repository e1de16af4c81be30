/*
 * Wraps a native simple file target, adding only a typed view of KRef.
 */
namespace galsaza
{
    public class Ckdu_simple_file_target : Ckdu_compressed_target
    {
        protected internal unsafe miremex_simple_file_target* _get_kref()
        {
            return ((miremex_simple_file_target*)this.KRef);
        }
    }
}
