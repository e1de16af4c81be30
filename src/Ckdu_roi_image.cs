/*
 * Wraps a native ROI image pointer that is handed in from elsewhere. The only constructor marks
 * that pointer natively owned, so disposal here clears the reference without deleting the object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public partial class Ckdu_roi_image : System.IDisposable
	{
		protected unsafe miremex_roi_image* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected internal unsafe miremex_roi_image* _get_kref()
		{
			
		  return _kref;
		}

		protected internal unsafe Ckdu_roi_image(miremex_roi_image* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_roi_image *temp_kref = _kref;
		  _kref = null;
		  // Delete runs only for a non-null pointer this wrapper owns, which the constructor in
		  // this file does not produce. The earlier null assignment makes a repeated disposal a
		  // no-op.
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
