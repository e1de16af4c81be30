/*
 * Wraps a native simple video target, adding only a typed view of KRef.
 */
namespace galsaza
{
    public class Ckdu_simple_video_target : Ckdu_compressed_video_target
    {
        protected internal unsafe miremex_simple_video_target* _get_kref()
        {
            return ((miremex_simple_video_target*)this.KRef);
        }
    }
}
