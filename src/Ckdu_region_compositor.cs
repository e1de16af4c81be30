/*
 * Wraps a native region compositor and forwards its setup, layer, scale, buffer-queue, overlay and
 * processing calls to Module1 entry points. The compositor is either built here or adopted by
 * pointer. The public constructor builds a delegator block whose slot is registered against this
 * managed object, so native buffer and overlay requests can reach the virtual allocate_buffer,
 * delete_buffer and custom_paint_overlay members. Subclasses can override those members; the base
 * versions return null or false, or do nothing. Do_dispose deletes the native object first and
 * only then releases the slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public partial class Ckdu_region_compositor : System.IDisposable
	{
		/// <summary>
		/// When built by the public constructor, this points at the native member inside the
		/// delegator block; otherwise it points at an object adopted by pointer.
		/// </summary>
		protected unsafe miremex_region_compositor* _kref;
		/// <summary>
		/// True when the pointer was handed in from elsewhere; Do_dispose then neither deletes the
		/// object nor releases any slot.
		/// </summary>
		protected internal bool _natively_owned;

		private void Destructor_body()
			{
			  Do_dispose(true);
			}

		protected internal unsafe miremex_region_compositor* _get_kref()
		{
			
		  return _kref;
		}

		/// <summary>
		/// Builds the native compositor as a delegator whose slot holds this object, so the native
		/// side asks this object's allocate_buffer and delete_buffer.
		/// </summary>
		public unsafe Ckdu_region_compositor()
		{
			_natively_owned = false;
			// The allocation is sized to the whole delegator, so the native compositor and its
			// slot share one block, which the single delete in Do_dispose frees.
			_aux_delegator__miremex_region_compositor* delegator = (_aux_delegator__miremex_region_compositor *) Module1.@new((ulong) sizeof(_aux_delegator__miremex_region_compositor));
			// _natively_owned is false for this path, so Do_dispose will later delete this block
			// and release the slot registered here.
			Module1.SetRegionCompositor(Module1.AllocRegionCompositorSlot(&delegator->slot), this);
			// _kref points at the native part rather than the block itself. Do_dispose casts it
			// back to the delegator, which is valid only while native is the delegator's first
			// member.
			_kref = &delegator->native;
			GC.KeepAlive(this);
		}

		protected internal unsafe Ckdu_region_compositor(miremex_region_compositor* _existing_kref)
		{
			
		  _kref = _existing_kref;
		  _natively_owned = true;
		}

		private void Finalizer_body()
			{
			  Do_dispose(false);
			}

		public unsafe void create(Cmj2_source source)
		{
		mj2_source *native_source = ((source == null) ? null : source._get_kref());
		
		  // The overloads without a threshold pass 256000 as persistent_cache_threshold. A null
		  // source is passed on as a null native pointer instead of raising an exception.
		  Module1.bkq(_kref,native_source,256000);
		  GC.KeepAlive(this);
		}

		public unsafe void create(Cmj2_source source, int persistent_cache_threshold)
		{
		mj2_source *native_source = ((source == null) ? null : source._get_kref());
		
		  Module1.bkq(_kref,native_source,persistent_cache_threshold);
		  GC.KeepAlive(this);
		}

		public unsafe void create(Cjpx_source source)
		{
		jpx_source *native_source = ((source == null) ? null : source._get_kref());
		
		  Module1.bkq(_kref,native_source,256000);
		  GC.KeepAlive(this);
		}

		public unsafe void create(Cjpx_source source, int persistent_cache_threshold)
		{
		jpx_source *native_source = ((source == null) ? null : source._get_kref());
		
		  Module1.bkq(_kref,native_source,persistent_cache_threshold);
		  GC.KeepAlive(this);
		}

		public unsafe void create(Ckdu_compressed_source source)
		{
		miremex_compressed_source *native_source = ((source == null) ? null : source._get_kref());
		
		  Module1.bkq(_kref,native_source,256000);
		  GC.KeepAlive(this);
		}

		public unsafe void create(Ckdu_compressed_source source, int persistent_cache_threshold)
		{
		miremex_compressed_source *native_source = ((source == null) ? null : source._get_kref());
		
		  Module1.bkq(_kref,native_source,persistent_cache_threshold);
		  GC.KeepAlive(this);
		}

		public unsafe void set_error_level(int error_level)
		{
		
		  Module1.bkr(_kref,error_level);
		  GC.KeepAlive(this);
		}

		public unsafe void set_surface_initialization_mode([MarshalAs(UnmanagedType.U1)] bool pre_initialize)
		{
		
		  Module1.bcu(_kref,pre_initialize);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool change_compositing_layer_frame(int layer_idx, int frame_idx)
		{
		bool result;
		result = Module1.bkt(_kref,layer_idx,frame_idx);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void remove_compositing_layer(int layer_idx, [MarshalAs(UnmanagedType.U1)] bool permanent)
		{
		
		  Module1.bku(_kref,layer_idx,permanent);
		  GC.KeepAlive(this);
		}

		public unsafe int set_single_component(int stream_idx, int component_idx)
		{
		int result;
		// This overload defaults the access mode to MIREMEX_WANT_OUTPUT_COMPONENTS; the other
		// overload casts whatever int it gets straight to the enum.
		result = Module1.bkv(_kref,stream_idx,component_idx,miremex_component_access_mode.MIREMEX_WANT_OUTPUT_COMPONENTS);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe int set_single_component(int stream_idx, int component_idx, int access_mode)
		{
		int result;
		result = Module1.bkv(_kref,stream_idx,component_idx,(miremex_component_access_mode)access_mode);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void cull_inactive_layers(int max_inactive)
		{
		
		  Module1.bkw(_kref,max_inactive);
		  GC.KeepAlive(this);
		}

		public unsafe void set_frame(Cjpx_frame_expander expander)
		{
		jpx_frame_expander *native_expander = ((expander == null) ? null : expander._get_kref());
		
		  Module1.bkx(_kref,native_expander);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool waiting_for_stream_headers()
		{
		bool result;
		result = Module1.bky(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void set_scale([MarshalAs(UnmanagedType.U1)] bool transpose, [MarshalAs(UnmanagedType.U1)] bool vflip, [MarshalAs(UnmanagedType.U1)] bool hflip, float scale)
		{
		
		  Module1.bkz(_kref,transpose,vflip,hflip,scale);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_total_composition_dims(Ckdu_dims dims)
		{
		bool result;
		
		  // dims must be non-null, because its native pointer is read before the call.
		  result = Module1.blc(_kref,dims._get_kref());
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe Ckdu_compositor_buf get_composition_buffer(Ckdu_dims region)
		{
		miremex_compositor_buf *native_buf;
		// A null native buffer gives a null result. Otherwise a new wrapper is built around the
		// returned pointer on each call, so two calls that return the same buffer yield distinct
		// wrapper objects.
		native_buf = Module1.bld(_kref,region._get_kref());
		  if (native_buf == null)
			{
			  GC.KeepAlive(this);
			  return null;
			}
		  else
			{
			  GC.KeepAlive(this);
			  return new Ckdu_compositor_buf(native_buf);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool push_composition_buffer(long stamp, int id)
		{
		bool result;
		result = Module1.ble(_kref,stamp,id);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool pop_composition_buffer()
		{
		bool result;
		result = Module1.blf(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool inspect_composition_queue(int elt)
		{
		bool result;
		// Only the element index is passed and the two extra native arguments are null, so the
		// caller gets back nothing but the bool.
		result = Module1.blg(_kref,elt,null,null);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void flush_composition_queue()
		{
		
		  Module1.blh(_kref);
		  GC.KeepAlive(this);
		}

		public unsafe void set_max_quality_layers(int quality_layers)
		{
		
		  Module1.bli(_kref,quality_layers);
		  GC.KeepAlive(this);
		}

		public unsafe int get_max_available_quality_layers()
		{
		int result;
		result = Module1.blj(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool is_processing_complete()
		{
		bool result;
		result = Module1.bkp(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool refresh()
		{
		bool result;
		result = Module1.blk(_kref);
		  GC.KeepAlive(this);
		  return result;
		}

		public unsafe void halt_processing()
		{
		
		  Module1.bll(_kref);
		  GC.KeepAlive(this);
		}

		public unsafe void update_overlays([MarshalAs(UnmanagedType.U1)] bool start_from_scratch)
		{
		
		  Module1.bls(_kref,start_from_scratch);
		  GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool custom_paint_overlay(Ckdu_compositor_buf buffer, Ckdu_dims buffer_region, Ckdu_dims bounding_region, int codestream_idx, Cjpx_metanode node, int painting_param, Ckdu_coords image_offset, Ckdu_coords subsampling, [MarshalAs(UnmanagedType.U1)] bool transpose, [MarshalAs(UnmanagedType.U1)] bool vflip, [MarshalAs(UnmanagedType.U1)] bool hflip, Ckdu_coords expansion_numerator, Ckdu_coords expansion_denominator, Ckdu_coords compositing_offset) { return false; }

		/// <summary>
		/// The base version returns null, so a plain Ckdu_region_compositor supplies no buffers of
		/// its own through this callback.
		/// </summary>
		public virtual Ckdu_compositor_buf allocate_buffer(Ckdu_coords min_size, Ckdu_coords actual_size, [MarshalAs(UnmanagedType.U1)] bool read_access_required) { return null; }

		/// <summary>
		/// The base version ignores the buffer.
		/// </summary>
		public virtual void delete_buffer(Ckdu_compositor_buf buf) { }

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
		miremex_region_compositor *temp_kref = _kref;
		  _kref = null;
		  if (!_natively_owned && (temp_kref != null))
			{
			  // The slot outlives the native compositor, which hands its buffers to delete_buffer as it goes.
			  RegionCompositorSlot slot = ((_aux_delegator__miremex_region_compositor *) temp_kref)->slot;
			  Module1.delete(temp_kref);
			  Module1.ReleaseRegionCompositorSlot(&slot);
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
