/*
 * Wraps a native region decompressor. The public constructor allocates one and constructs it
 * through Module1, the pointer constructor adopts an existing one without taking ownership, and
 * finish forwards to the native object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public partial class Ckdu_region_decompressor : System.IDisposable
	{
		protected unsafe miremex_region_decompressor* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected internal unsafe miremex_region_decompressor* _get_kref()
		{
			
		  return _kref;
		}

		public unsafe Ckdu_region_decompressor()
		{
			_natively_owned = false;
			miremex_region_decompressor* mem = (miremex_region_decompressor *) Module1.@new(248);
			
		// constructed stays false only if bom throws; the finally block then frees the 248-byte
		// allocation so it is not leaked. If new returned null, _kref is simply left null.
		bool constructed = false;
		try
		  {
			  if (mem != null)
				{
				  miremex_region_decompressor* kref = Module1.bom(mem);
				  constructed = true;
				  _kref = kref;
				  GC.KeepAlive(this);
				}
			  else
				{
				  _kref = null;
				  constructed = true;
				  GC.KeepAlive(this);
				}
		  }
		finally
		  {
			  if (!constructed)
				{
				  Module1.delete(mem);
				}
		  }
		}
		protected internal unsafe Ckdu_region_decompressor(miremex_region_decompressor* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool finish()
		{
		bool result;
		result = Module1.bop(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_region_decompressor *temp_kref = _kref;
		  _kref = null;
		  // Only a self-built object is deleted, and the field is nulled first so a repeated call
		  // does nothing.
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
