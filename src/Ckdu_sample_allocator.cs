/*
 * Wraps an existing native sample allocator without owning it, and exposes finalize, which
 * forwards to Module1.asv.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public partial class Ckdu_sample_allocator : System.IDisposable
	{
		protected unsafe miremex_sample_allocator* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected internal unsafe miremex_sample_allocator* _get_kref()
		{
			
		  return _kref;
		}

		protected internal unsafe Ckdu_sample_allocator(miremex_sample_allocator* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		/// <summary>
		/// This is a plain public method that calls the native routine, separate from the managed
		/// finalizer path. Neither Dispose nor Finalizer_body calls it, and it leaves _kref set.
		/// </summary>
		public unsafe void finalize()
		{
		
		  Module1.asv(_kref);
		  GC.KeepAlive(this);
		}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_sample_allocator *temp_kref = _kref;
		  _kref = null;
		  // Nothing is deleted for a wrapper built by the pointer constructor, because that
		  // constructor marks the object natively owned.
		  if (!_natively_owned && (temp_kref != null))
			{
			  Module1.delete(temp_kref);
			}
		  GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		  if (disposing)
			{
			  Do_dispose(true);
			}
		  else
			{
			  Do_dispose(false);
			}
		}

		public void Dispose()
		{
		  Dispose(true);
		  GC.SuppressFinalize(this);
		}

	}


}
