/*
 * Wraps a native simple video source, adding only a typed view of KRef.
 */
namespace galsaza
{
    public class Ckdu_simple_video_source : Ckdu_compressed_video_source
    {
        protected internal unsafe miremex_simple_video_source* _get_kref()
        {
            return ((miremex_simple_video_source*)this.KRef);
        }
    }
}
