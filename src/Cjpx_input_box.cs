/*
 * Wraps a native JPX input box, adding only a typed view of the inherited KRef pointer.
 */
namespace galsaza
{
    public class Cjpx_input_box : Cjp2_input_box
    {
        protected internal unsafe jpx_input_box* _get_kref()
        {
            return ((jpx_input_box*)this.KRef);
        }
    }
}
