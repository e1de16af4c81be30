/*
 * Wraps a native sampled range, which is either allocated (32 bytes) and constructed here through
 * Module1.axl or adopted by pointer. Its from field is exposed by reading and writing the first
 * int of the native object directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public class Ckdu_sampled_range : System.IDisposable
	{
		protected unsafe miremex_sampled_range* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_sampled_range *temp_kref = _kref;
		  _kref = null;
		  if (!_natively_owned && (temp_kref != null)) { Module1.delete(temp_kref); }
		  GC.KeepAlive(this);
		}

		protected internal unsafe miremex_sampled_range* _get_kref()
		{
			
		  return _kref;
		}

		public unsafe Ckdu_sampled_range()
		{
			_natively_owned = false;
			miremex_sampled_range* mem = (miremex_sampled_range *) Module1.@new(32);
			
		// If axl throws, constructed stays false and the finally block frees the raw 32 bytes.
		bool constructed = false;
		try
		  {
			  if (mem != null)
				{
				  miremex_sampled_range* kref = Module1.axl(mem);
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
		protected internal unsafe Ckdu_sampled_range(miremex_sampled_range* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		public unsafe int from { get { int result;
		
		  // The value is read straight from offset 0 of the native object, so _kref must be
		  // non-null and from must be that struct's first int. For example, setting from to 5
		  // stores 5 there, and a later get returns 5.
		  result = *(((int *) _kref));
		  GC.KeepAlive(this);
		  return result;
		  } set { 
		  *(((int *) _kref)) = value;
		  GC.KeepAlive(this); } }

		/// <summary>
		/// Method forms of the from property, reading and writing the same int at offset 0.
		/// </summary>
		public unsafe int __property_get_from()
		{
		int result;
		
		  result = *(((int *) _kref));
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void __property_set_from(int from)
		{
		
		  *(((int *) _kref)) = from;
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
