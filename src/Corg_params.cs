/*
 * Wraps native org parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Corg_params : Ckdu_params
    {
        protected internal unsafe org_params* _get_kref()
        {
            return ((org_params*)this._kref);
        }
    }
}
