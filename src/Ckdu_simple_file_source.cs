/*
 * Wraps a native simple file source, adding only a typed view of KRef.
 */
namespace galsaza
{
    public class Ckdu_simple_file_source : Ckdu_compressed_source
    {
        protected internal unsafe miremex_simple_file_source* _get_kref()
        {
            return ((miremex_simple_file_source*)this.KRef);
        }
    }
}
