/*
 * Wraps native rgn parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Crgn_params : Ckdu_params
    {
        protected internal unsafe rgn_params* _get_kref()
        {
            return ((rgn_params*)this._kref);
        }
    }
}
