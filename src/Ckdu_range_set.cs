/*
 * Wraps a native range-set pointer and forwards its containment, equality, add and test calls to
 * Module1. After each native call, GC.KeepAlive keeps the wrapper reachable until that call
 * returns. The only constructor here adopts an existing pointer and marks it natively owned, so
 * for instances built by it Do_dispose just clears the reference. Dispose and the finalizer path
 * both end in Do_dispose.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public class Ckdu_range_set : System.IDisposable
	{
		protected unsafe miremex_range_set* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		// The pointer is taken and the field nulled before anything is freed, so a second call
		// sees null and frees nothing. Native release (bzc, then delete) happens only when this
		// wrapper does not mark the object natively owned.
		miremex_range_set *temp_kref = _kref;
		  _kref = null;
		  if (!_natively_owned && (temp_kref != null))
			{
			  Module1.bzc(temp_kref);
			  Module1.delete(temp_kref);
			}
		  GC.KeepAlive(this);
		}

		protected internal unsafe miremex_range_set* _get_kref()
		{
			
		  return _kref;
		}

		protected internal unsafe Ckdu_range_set(miremex_range_set* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		public unsafe void copy_from(Ckdu_range_set src)
		{
		
		  Module1.bzd(_kref,src._kref);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool contains(Ckdu_range_set rhs)
		{
		bool result;
		
		  // The short overload passes false for empty_set_defaults_to_zero.
		  result = Module1.bze(_kref,rhs._kref,false);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool contains(Ckdu_range_set rhs, [MarshalAs(UnmanagedType.U1)] bool empty_set_defaults_to_zero)
		{
		bool result;
		
		  result = Module1.bze(_kref,rhs._kref,empty_set_defaults_to_zero);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool equals(Ckdu_range_set rhs)
		{
		bool result;
		
		  miremex_range_set *rhs_kref = rhs._kref;
		  // Equality here is mutual containment: each set must contain the other. Because &&
		  // short-circuits, the reverse check is skipped once the first check fails.
		  result = Module1.bze(_kref,rhs_kref,false) && Module1.bze(rhs_kref,_kref,false);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool equals(Ckdu_range_set rhs, [MarshalAs(UnmanagedType.U1)] bool empty_set_defaults_to_zero)
		{
		bool result;
		
		  miremex_range_set *rhs_kref = rhs._kref;
		  result = Module1.bze(_kref,rhs_kref,empty_set_defaults_to_zero) && Module1.bze(rhs_kref,_kref,empty_set_defaults_to_zero);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void add(int from, int to)
		{
		
		  Module1.ayc(_kref,from,to);
		  GC.KeepAlive(this);
		}

		public unsafe void add(int val)
		{
		
		  Module1.ayc(_kref,val);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool test(int index)
		{
		bool result;
		result = Module1.ayg(_kref,index);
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
		  // SuppressFinalize after the explicit dispose keeps the finalizer path from running
		  // Do_dispose a second time.
		  GC.SuppressFinalize(this);
		}

	}


}
