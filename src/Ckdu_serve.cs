/*
 * Wraps a native serve object and forwards its initialize, destroy, window, cache-model and
 * completion calls to Module1. The public constructor allocates 8 bytes and zeroes them instead of
 * running a native constructor. Do_dispose makes the same native call as destroy (bst) before
 * deleting an owned object. Pointer-constructed wrappers own nothing and skip both steps.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public class Ckdu_serve : System.IDisposable
	{
		protected unsafe miremex_serve* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body() {
		  Do_dispose(true);
		}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_serve *temp_kref = _kref;
		  _kref = null;
		  if (!_natively_owned && (temp_kref != null))
			{
			  // This is the routine destroy uses, run here before the memory is freed.
			  Module1.bst(temp_kref);
			  Module1.delete(temp_kref);
			}
		  GC.KeepAlive(this);
		}

		protected internal unsafe miremex_serve* _get_kref()
		{
			
		  return _kref;
		}

		public unsafe Ckdu_serve()
		{
			_natively_owned = false;
			// The eight bytes are cleared by writing one long at offset 0, so the object starts
			// all-zero without any native constructor call.
			miremex_serve* mem = (miremex_serve *) Module1.@new(8);
			
		bool constructed = false;
		try
		  {
			  if (mem != null)
				{
				  *(((long *) mem)) = 0L;
				  constructed = true;
				  _kref = mem;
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
		protected internal unsafe Ckdu_serve(miremex_serve* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		public unsafe void initialize(Ckdu_serve_target target, int max_chunk_size, int chunk_prefix_bytes)
		{
		miremex_serve_target *native_target = ((target == null) ? null : target._get_kref());
		
		  // Without the flag, ignore_relevance_info defaults to false. A null target is passed on
		  // as a null native pointer.
		  Module1.bss(_kref,native_target,max_chunk_size,chunk_prefix_bytes,false);
		  GC.KeepAlive(this);
		}

		public unsafe void initialize(Ckdu_serve_target target, int max_chunk_size, int chunk_prefix_bytes, [MarshalAs(UnmanagedType.U1)] bool ignore_relevance_info)
		{
		miremex_serve_target *native_target = ((target == null) ? null : target._get_kref());
		
		  Module1.bss(_kref,native_target,max_chunk_size,chunk_prefix_bytes,ignore_relevance_info);
		  GC.KeepAlive(this);
		}

		public unsafe void destroy()
		{
		
		  Module1.bst(_kref);
		  GC.KeepAlive(this);
		}

		public unsafe void set_window(Ckdu_window window)
		{
		
		  // window must be non-null, because its native pointer is read before the call;
		  // get_window has the same requirement.
		  Module1.bsu(_kref,window._get_kref());
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_window(Ckdu_window window)
		{
		bool result;
		
		  result = Module1.bsv(_kref,window._get_kref());
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void augment_cache_model(int stream_min, int stream_max, int tmin, int tmax, int cmin, int cmax, int rmin, int rmax, int pmin, int pmax, int available_bytes, int available_packets)
		{
		
		  // This form passes the twelve range and count arguments straight through, while the
		  // other two overloads name a single bin by databin_class and bin_id.
		  Module1.bsw(_kref,stream_min,stream_max,tmin,tmax,cmin,cmax,rmin,rmax,pmin,pmax,available_bytes,available_packets);
		  GC.KeepAlive(this);
		}

		public unsafe void augment_cache_model(int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes)
		{
		
		  // available_packets defaults to 0 when omitted.
		  Module1.bsw(_kref,databin_class,stream_min,stream_max,bin_id,available_bytes,0);
		  GC.KeepAlive(this);
		}

		public unsafe void augment_cache_model(int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes, int available_packets)
		{
		
		  Module1.bsw(_kref,databin_class,stream_min,stream_max,bin_id,available_bytes,available_packets);
		  GC.KeepAlive(this);
		}

		public unsafe void truncate_cache_model(int stream_min, int stream_max, int tmin, int tmax, int cmin, int cmax, int rmin, int rmax, int pmin, int pmax, int available_bytes, int available_packets)
		{
		
		  // Mirrors augment_cache_model argument for argument, but goes to bsx instead of bsw.
		  Module1.bsx(_kref,stream_min,stream_max,tmin,tmax,cmin,cmax,rmin,rmax,pmin,pmax,available_bytes,available_packets);
		  GC.KeepAlive(this);
		}

		public unsafe void truncate_cache_model(int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes)
		{
		
		  // available_packets defaults to 0 here as well.
		  Module1.bsx(_kref,databin_class,stream_min,stream_max,bin_id,available_bytes,0);
		  GC.KeepAlive(this);
		}

		public unsafe void truncate_cache_model(int databin_class, int stream_min, int stream_max, long bin_id, int available_bytes, int available_packets)
		{
		
		  Module1.bsx(_kref,databin_class,stream_min,stream_max,bin_id,available_bytes,available_packets);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_image_done()
		{
		bool result;
		result = Module1.bsy(_kref);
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
