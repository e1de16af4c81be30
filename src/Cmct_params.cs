/*
 * Wraps native mct parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Cmct_params : Ckdu_params
    {
        protected internal unsafe mct_params* _get_kref()
        {
            return ((mct_params*)this._kref);
        }
    }
}
