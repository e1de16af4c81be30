/*
 * Wraps a native clientx, adding only a typed view of the inherited KRef pointer.
 */
namespace galsaza
{
    public class Ckdu_clientx : Ckdu_client_translator
    {
        protected internal unsafe miremex_clientx* _get_kref()
        {
            return ((miremex_clientx*)this.KRef);
        }
    }
}
