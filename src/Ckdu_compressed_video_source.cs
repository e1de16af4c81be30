/*
 * Wraps a native compressed video source. It is built either through the base's parameterless
 * constructor or by adopting an existing native pointer.
 */
namespace galsaza
{
    public class Ckdu_compressed_video_source : Ckdu_compressed_source
    {
        protected internal unsafe miremex_compressed_video_source* _get_kref()
        {
            return ((miremex_compressed_video_source*)this.KRef);
        }

        public Ckdu_compressed_video_source()
        {
        }
        /// <summary>
        /// Adopts the pointer without allocating native memory.
        /// </summary>
        protected internal unsafe Ckdu_compressed_video_source(miremex_compressed_video_source* _existing_kref) : base((miremex_compressed_source*)_existing_kref)
        {
        }
    }
}
