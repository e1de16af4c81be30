/*
 * Wraps native siz parameters, adding only a typed view of _kref.
 */
namespace galsaza
{
    public class Csiz_params : Ckdu_params
    {
        protected internal unsafe siz_params* _get_kref()
        {
            return ((siz_params*)this._kref);
        }
    }
}
