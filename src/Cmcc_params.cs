/*
 * Wraps native mcc parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Cmcc_params : Ckdu_params
    {
        protected internal unsafe mcc_params* _get_kref()
        {
            return ((mcc_params*)this._kref);
        }
    }
}
