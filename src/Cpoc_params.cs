/*
 * Wraps native poc parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Cpoc_params : Ckdu_params
    {
        protected internal unsafe poc_params* _get_kref()
        {
            return ((poc_params*)this._kref);
        }
    }
}
