/*
 * Wraps native qcd parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Cqcd_params : Ckdu_params
    {
        protected internal unsafe qcd_params* _get_kref()
        {
            return ((qcd_params*)this._kref);
        }
    }
}
