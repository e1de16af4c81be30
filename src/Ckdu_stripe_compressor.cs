/*
 * Wraps a native stripe compressor, which is either allocated (136 bytes) and constructed through
 * Module1.blw or adopted by pointer. Its finish overloads forward to Module1.bly.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public class Ckdu_stripe_compressor : System.IDisposable
	{
		protected unsafe miremex_stripe_compressor* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body() {
		  Do_dispose(true);
		}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_stripe_compressor *temp_kref = _kref;
		  _kref = null;
		  if (!_natively_owned && (temp_kref != null))
			{
			  // Disposing an owned object makes the same bly call as finish() before delete, so
			  // that call runs whether or not finish was called first.
			  Module1.bly(temp_kref,0,null,null);
			  Module1.delete(temp_kref);
			}
		  GC.KeepAlive(this);
		}

		protected internal unsafe miremex_stripe_compressor* _get_kref()
		{
			
		  return _kref;
		}

		public unsafe Ckdu_stripe_compressor()
		{
			_natively_owned = false;
			miremex_stripe_compressor* mem = (miremex_stripe_compressor *) Module1.@new(136);
			
		bool constructed = false;
		// If blw throws, constructed stays false and the finally block frees the raw allocation. A
		// null allocation leaves _kref null.
		try
		  {
			  if (mem != null)
				{
				  miremex_stripe_compressor* kref = Module1.blw(mem);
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
		protected internal unsafe Ckdu_stripe_compressor(miremex_stripe_compressor* _existing_kref)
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
		// finish() passes 0 for num_layer_specs and null for the two remaining native arguments;
		// the int overload changes only the first of these.
		result = Module1.bly(_kref,0,null,null);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool finish(int num_layer_specs)
		{
		bool result;
		result = Module1.bly(_kref,num_layer_specs,null,null);
		  GC.KeepAlive(this);
		  return result;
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
