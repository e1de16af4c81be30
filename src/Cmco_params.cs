/*
 * Wraps native mco parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Cmco_params : Ckdu_params
    {
        protected internal unsafe mco_params* _get_kref()
        {
            return ((mco_params*)this._kref);
        }
    }
}
