/*
 * Wraps a native compressed video target, adding only a typed view of KRef.
 */
namespace galsaza
{
    public class Ckdu_compressed_video_target : Ckdu_compressed_target
    {
        protected internal unsafe miremex_compressed_video_target* _get_kref()
        {
            return ((miremex_compressed_video_target*)this.KRef);
        }
    }
}
