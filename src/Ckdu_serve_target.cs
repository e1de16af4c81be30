/*
 * Wraps a native serve target and offers lookups of codestream ranges and ROIs through Module1.
 * find_roi marshals its name to an ANSI copy that lives only for the duration of the native call.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public partial class Ckdu_serve_target : System.IDisposable
	{
		protected unsafe miremex_serve_target* _kref;
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected internal unsafe miremex_serve_target* _get_kref()
		{
			
		  return _kref;
		}

		public unsafe Ckdu_serve_target()
		{
		  _natively_owned = false;
		  // This only allocates 8 bytes; no bytes are written and no native constructor runs here.
		  _kref = (miremex_serve_target *) Module1.@new(8);
		  GC.KeepAlive(this);
		}

		protected internal unsafe Ckdu_serve_target(miremex_serve_target* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		public IntPtr get_codestream_ranges(ref int num_ranges)
		        {
		          // -1 is passed as compositing_layer_idx when none is given.
		          return get_codestream_ranges(ref num_ranges, -1);
		        }

		public unsafe IntPtr get_codestream_ranges(ref int num_ranges, int compositing_layer_idx)
		{
		IntPtr result;
		// num_ranges is passed by reference to the native call, and the returned IntPtr is handed
		// back unchanged.
		result = Module1.ServeTargetGetCodestreamRanges(_kref,ref num_ranges,compositing_layer_idx);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe int find_roi(int stream_id, string roi_name)
		{
		// A null roi_name yields IntPtr.Zero, so find_roi(stream_id) passes a null name pointer.
		// The finally block frees the copy even if the native call throws.
		IntPtr native_roi_name = Marshal.StringToHGlobalAnsi(roi_name);
		int result;
		try
		  {
			  result = Module1.ServeTargetFindRoi(_kref,stream_id,(sbyte *) native_roi_name);
		  }
		finally
		  {
			  Marshal.FreeHGlobal(native_roi_name);
		  }
		  GC.KeepAlive(this);
		  return result;
		}

		public int find_roi(int stream_id)
		        {
		          string roi_name = null;
		          return find_roi(stream_id,roi_name);
		        }

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_serve_target *temp_kref = _kref;
		  _kref = null;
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
