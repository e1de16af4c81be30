/*
 * Wraps a native thread environment and can look up the environment of the calling thread.
 */
using System;

namespace galsaza
{
    public class Ckdu_thread_env : Ckdu_thread_entity
    {
        protected internal unsafe miremex_thread_env* _get_kref()
        {
            return ((miremex_thread_env*)this._kref);
        }
        public Ckdu_thread_env()
        {
        }
        /// <summary>
        /// Adopts an existing native environment without allocating one.
        /// </summary>
        protected internal unsafe Ckdu_thread_env(miremex_thread_env* _existing_kref) : base((miremex_thread_entity*)_existing_kref)
        {
        }
        /// <summary>
        /// Returns null if not called from within a processing thread managed by the
        /// calling environment.
        /// </summary>
        public unsafe Ckdu_thread_env get_current_thread_env()
        {
            // Each non-null result gets a fresh wrapper around the existing native pointer. Two
            // calls from the same thread therefore return distinct objects, which must not be
            // compared by reference.
            miremex_thread_env* native_env = Module1.cdv(this._kref);
            if (native_env == null)
            {
                GC.KeepAlive(this);
                return null;
            }
            else
            {
                GC.KeepAlive(this);
                return new Ckdu_thread_env(native_env);
            }
        }
    }
}
