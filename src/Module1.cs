/*
 * Static helpers for the native wrapper types, which mostly read or write the first bytes of the
 * struct behind a pointer. Most types keep a 64-bit handle in their first 8 bytes, where zero
 * means empty: the Reset*Handle methods write zero and the Has*Handle methods test for non-zero.
 * The mutex and queue-element helpers pass that stored handle to CloseHandle, WaitForSingleObject,
 * ReleaseMutex or CloseNativeHandle. The Delete* routines run a type's cleanup and then free the
 * storage if bit 0 of their flags is set. The delegator methods find a managed object through the
 * delegator's slot and forward the native call to it, and the last two methods read or retarget a
 * GCHandle stored in a slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;

partial class Module1
{
    /// <summary>
    /// Casts the address to int, so in a 64-bit process only its low 32 bits are returned.
    /// </summary>
    unsafe internal static int PtrToLong(void* p)
    {
        return (int)p;
    }
    
    /// <summary>
    /// Writes zero over the 8-byte handle slot and returns the same pointer, so the call can be
    /// chained. Nothing is closed or freed: a handle stored before is simply dropped. The other
    /// Reset*Handle methods follow this same pattern.
    /// </summary>
    unsafe internal static miremex_mutex *ResetMutexHandle(miremex_mutex* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    /// <summary>
    /// The slot counts as holding a handle exactly when its 8 bytes are non-zero. The other
    /// Has*Handle methods use this same test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMutexHandle(miremex_mutex* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// Returns true only when the slot held a non-zero handle and CloseHandle returned 1. An empty
    /// slot returns false without making any call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool CloseMutex(miremex_mutex* _n)
    {
      ulong handle = (ulong)*(long*)_n;
      bool success = false;
      if (handle != 0 && CloseHandle(handle) == 1)
        success = true;
      *(long*)_n = 0L;
      return success;
    }
    
    /// <summary>
    /// Blocks with timeout 0xffffffff, the no-timeout wait value. Only a wait result of 0 counts as
    /// acquired, and an empty slot returns false without waiting.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool WaitMutex(miremex_mutex* _n)
    {
      ulong handle = (ulong)*(long*)_n;
      if (handle != 0 && WaitForSingleObject(handle, 0xffffffff) == 0)
        return true;
      return false;
    }
    
    /// <summary>
    /// Same as WaitMutex but with a timeout of 0, so it polls once and returns false right away
    /// when the wait does not report 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool TryWaitMutex(miremex_mutex* _n)
    {
      ulong handle = (ulong)*(long*)_n;
      if (handle != 0 && WaitForSingleObject(handle, 0) == 0)
        return true;
      return false;
    }
    
    /// <summary>
    /// True only when the slot is non-empty and ReleaseMutex returned 1. This does not check
    /// whether the calling thread holds the mutex.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool UnlockMutex(miremex_mutex* _n)
    {
      ulong handle = (ulong)*(long*)_n;
      if (handle != 0 && ReleaseMutex(handle) == 1)
        return true;
      return false;
    }
    
    unsafe internal static void PostMessageText(miremex_message* _n, sbyte* @string)
    {
      
    }
    
    unsafe internal static void PostMessageText(miremex_message* _n, ushort* @string)
    {
      
    }
    
    unsafe internal static void FlushMessage(miremex_message* _n, [MarshalAs(UnmanagedType.U1)] bool end_of_message)
    {
      
    }
    
    unsafe internal static void StartMessage(miremex_message* _n)
    {
      
    }
    
    /// <summary>
    /// Closes the handle in the element's first 8 bytes if it is non-zero. The slot value is left
    /// unchanged.
    /// </summary>
    unsafe internal static void ReleaseQueueElement(miremex_message_queue.miremex_msg_queue_elt* _n)
    {
      ulong handle = (ulong)*(long*)_n;
      if (handle != 0)
      {
        CloseNativeHandle(handle);
      }
    }
    
    /// <summary>
    /// Does the same close as ReleaseQueueElement, then frees the element itself when bit 0 of
    /// flags is set.
    /// </summary>
    unsafe internal static void* DestroyQueueElement(miremex_message_queue.miremex_msg_queue_elt* _n, uint flags)
    {
      ulong handle = (ulong)*(long*)_n;
      if (handle != 0)
      {
        CloseNativeHandle(handle);
      }
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      // The pointer is returned even after delete, so after a freeing call the caller gets only an
      // address and must not read through it.
      return _n;
    }
    
    /// <summary>
    /// Reads the int at offset 0 of the coords struct. SetCoordY writes to the same offset.
    /// </summary>
    unsafe internal static int GetCoordY(miremex_coords* _n)
    {
      return *(int*)_n;
    }
    
    unsafe internal static void SetCoordY(miremex_coords* _n, int y_)
    {
      *(int*)_n = y_;
    }
    
    /// <summary>
    /// This reinterprets the start of miremex_dims as a miremex_coords, so the returned pointer aliases _n
    /// and has the same lifetime.
    /// </summary>
    unsafe internal static miremex_coords* DimsAsCoords(miremex_dims* _n)
    {
      return (miremex_coords*)_n;
    }
    
    /// <summary>
    /// Forwards to CompareDims, so equality means whatever that routine compares.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool DimsEqual(miremex_dims* _n, miremex_dims* rhs)
    {
      return CompareDims(_n, rhs);
    }
    
    unsafe internal static miremex_codestream_comment* ResetCommentHandle(miremex_codestream_comment* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCommentHandle(miremex_codestream_comment* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// The compressed source, target and video source members below, but for seek and get_pos,
    /// return fixed default answers and do not read _n. seek and get_pos answer for the source
    /// they are given: an input box seeks within its contents; other sources do not seek and have
    /// position -1. There is no buffer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool SourceCanSeek(miremex_compressed_source* _n)
    {
      return true;
    }
    
    unsafe internal static int SourceGetCapabilities(miremex_compressed_source* _n)
    {
      return 1;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool SourceSeek(miremex_compressed_source* _n, long offset)
    {
      return MiremexNative.miremex_compressed_source_seek(_n, offset);
    }
    
    unsafe internal static long SourceGetPosition(miremex_compressed_source* _n)
    {
      return MiremexNative.miremex_compressed_source_get_pos(_n);
    }
    
    unsafe internal static byte *SourceGetBuffer(miremex_compressed_source* _n, long* _out__pos, byte** _out__lim)
    {
      return null;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool SourceSetTileheaderScope(miremex_compressed_source* _n, int tnum, int num_tiles)
    {
      return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool SourceSetPrecinctScope(miremex_compressed_source* _n, long unique_id)
    {
      return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool TargetIsOpen(miremex_compressed_target* _n)
    {
      return true;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool TargetStartRewrite(miremex_compressed_target* _n, long backtrack)
    {
      return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool TargetEndRewrite(miremex_compressed_target* _n)
    {
      return false;
    }
    
    unsafe internal static void TargetSetTargetSize(miremex_compressed_target* _n, long num_bytes)
    {
      
    }
    
    unsafe internal static miremex_codestream *ResetCodestreamHandle(miremex_codestream* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCodestreamHandle(miremex_codestream* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_tile *ResetTileHandle(miremex_tile* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasTileHandle(miremex_tile* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_tile_comp *ResetTileCompHandle(miremex_tile_comp* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasTileCompHandle(miremex_tile_comp* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_resolution *ResetResolutionHandle(miremex_resolution* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasResolutionHandle(miremex_resolution* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_node *ResetNodeHandle(miremex_node* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasNodeHandle(miremex_node* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// Compares the two stored 64-bit values, not the objects behind them. Two empty nodes (both
    /// zero) therefore compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NodeHandlesEqual(miremex_node* _n, miremex_node* src)
    {
      return *(long*)src == *(long*)_n;
    }
    
    unsafe internal static miremex_subband *ResetSubbandHandle(miremex_subband* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasSubbandHandle(miremex_subband* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_precinct *ResetPrecinctHandle(miremex_precinct* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasPrecinctHandle(miremex_precinct* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// Reinterprets the environment as a thread entity, resolves it with ResolveThreadEntity, and
    /// casts the result back. This only works if the environment starts with the entity layout.
    /// </summary>
    unsafe internal static miremex_thread_env *ThreadEnvFromEntity(miremex_thread_env* _n)
    {
      return (miremex_thread_env*)ResolveThreadEntity((miremex_thread_entity*)_n);
    }
    
    /// <summary>
    /// The length is the int at offset 0 of the line buffer.
    /// </summary>
    unsafe internal static int GetLineBufLength(miremex_line_buf* _n)
    {
      return *(int*)_n;
    }
    
    unsafe internal static miremex_push_ifc *ResetPushIfcHandle(miremex_push_ifc* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasPushIfcHandle(miremex_push_ifc* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_pull_ifc *ResetPullIfcHandle(miremex_pull_ifc* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasPullIfcHandle(miremex_pull_ifc* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_multi_analysis *ResetMultiAnalysisHandle(miremex_multi_analysis* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMultiAnalysisHandle(miremex_multi_analysis* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static miremex_multi_synthesis *ResetMultiSynthesisHandle(miremex_multi_synthesis* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMultiSynthesisHandle(miremex_multi_synthesis* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static void CloseFamilySource(jp2_family_src* _n)
    {
      
    }
    
    unsafe internal static void FlushFamilySource(jp2_family_src* _n)
    {
      
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool LocatorIsValid(jp2_locator* _n)
    {
      return LocatorExists(_n);
    }
    
    /// <summary>
    /// Returns the long at offset 0 of the locator without checking LocatorIsValid first.
    /// </summary>
    unsafe internal static long GetLocatorPosition(jp2_locator* _n)
    {
      return *(long*)_n;
    }
    
    /// <summary>
    /// Reads as unsigned into the caller's int, keeping the bits as they are. For example, stored
    /// bytes FF FF FF FF arrive as -1, and any value above int.MaxValue appears negative.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ReadBoxDword(jp2_input_box* _n, int* dword)
    {
      return ReadBoxUnsignedDword(_n, (uint*)dword);
    }
    
    /// <summary>
    /// Same bit-preserving reinterpretation for 16 bits: a stored 0xFFFF reads back as (short)-1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ReadBoxWord(jp2_input_box* _n, short* word)
    {
      return ReadBoxUnsignedWord(_n, (ushort*)word);
    }
    
    /// <summary>
    /// The signed value is cast to uint unchanged in its bits, so -1 is written as 0xFFFFFFFF.
    /// WriteBoxWord does the same with 16 bits.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool WriteBoxDword(jp2_output_box* _n, int dword)
    {
      return WriteBoxUnsignedDword(_n, (uint)dword);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool WriteBoxWord(jp2_output_box* _n, short word)
    {
      return WriteBoxUnsignedWord(_n, (ushort)word);
    }
    
    unsafe internal static jp2_dimensions *ResetDimensionsHandle(jp2_dimensions* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasDimensionsHandle(jp2_dimensions* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_palette *ResetPaletteHandle(jp2_palette* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasPaletteHandle(jp2_palette* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_channels *ResetChannelsHandle(jp2_channels* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasChannelsHandle(jp2_channels* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_resolution *ResetResolutionBoxHandle(jp2_resolution* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasResolutionBoxHandle(jp2_resolution* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_colour *ResetColourHandle(jp2_colour* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasColourHandle(jp2_colour* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_colour_converter *ResetColourConverterHandle(jp2_colour_converter* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    /// <summary>
    /// Unlike ResetColourConverterHandle, this runs ClearColourConverter on the converter rather
    /// than only zeroing the slot.
    /// </summary>
    unsafe internal static void DestroyColourConverter(jp2_colour_converter* _n)
    {
      ClearColourConverter(_n);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasColourConverterHandle(jp2_colour_converter* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jp2_data_references *ResetDataRefsHandle(jp2_data_references* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasDataRefsHandle(jp2_data_references* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_fragment_list *ResetFragmentListHandle(jpx_fragment_list* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasFragmentListHandle(jpx_fragment_list* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_compatibility *ResetCompatibilityHandle(jpx_compatibility* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCompatibilityHandle(jpx_compatibility* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_composition *ResetCompositionHandle(jpx_composition* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCompositionHandle(jpx_composition* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// Open-state test on the first byte only: any non-zero byte counts as open. TiffDirIsOpen uses
    /// the same test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool FrameExpanderIsOpen(jpx_frame_expander* _n)
    {
      return ((*(byte*)_n) != 0);
    }
    
    unsafe internal static jpx_codestream_source *ResetCodestreamSourceHandle(jpx_codestream_source* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCodestreamSourceHandle(jpx_codestream_source* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_codestream_target *ResetCodestreamTargetHandle(jpx_codestream_target* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasCodestreamTargetHandle(jpx_codestream_target* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_layer_source *ResetLayerSourceHandle(jpx_layer_source* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasLayerSourceHandle(jpx_layer_source* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_layer_target *ResetLayerTargetHandle(jpx_layer_target* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasLayerTargetHandle(jpx_layer_target* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_metanode *ResetMetanodeHandle(jpx_metanode* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMetanodeHandle(jpx_metanode* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static jpx_meta_manager *ResetMetaManagerHandle(jpx_meta_manager* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMetaManagerHandle(jpx_meta_manager* _n)
    {
      return *(long*)_n != 0L;
    }
    
    /// <summary>
    /// The range start is the int at offset 0. SetRangeFrom overwrites that same field without
    /// checking it against the rest of the range.
    /// </summary>
    unsafe internal static int GetRangeFrom(miremex_sampled_range* _n)
    {
      return *(int*)_n;
    }
    
    unsafe internal static void SetRangeFrom(miremex_sampled_range* _n, int from)
    {
      *(int*)_n = from;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool RangeSetsEqual(miremex_range_set* _n, miremex_range_set* rhs, [MarshalAs(UnmanagedType.U1)] bool empty_set_defaults_to_zero)
    {
      // Equality is containment in both directions.
      return RangeSetContains(_n, rhs, empty_set_defaults_to_zero) && RangeSetContains(rhs, _n, empty_set_defaults_to_zero);
    }
    
    /// <summary>
    /// Delegates entirely to CompareMetareq.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool MetareqEqual(miremex_metareq* _n, miremex_metareq* rhs)
    {
      return CompareMetareq(_n, rhs);
    }
    
    /// <summary>
    /// The flags are the int at offset 0 reinterpreted as uint, so a negative stored value such as
    /// -1 comes back as 0xFFFFFFFF.
    /// </summary>
    unsafe internal static uint GetMetareqFlags(miremex_metareq* _n)
    {
      return (uint)*(int*)_n;
    }
    
    /// <summary>
    /// Despite its name, this runs the full DestroyWindowPrefs cleanup rather than zeroing a slot.
    /// </summary>
    unsafe internal static void ResetWindowPrefs(miremex_window_prefs* _n)
    {
      DestroyWindowPrefs(_n);
    }
    
    unsafe internal static uint GetVideoTimescale(miremex_compressed_video_source* _n)
    {
      return 0;
    }
    
    unsafe internal static miremex_field_order GetVideoFieldOrder(miremex_compressed_video_source* _n)
    {
      return miremex_field_order.MIREMEX_FIELDS_NONE;
    }
    
    unsafe internal static void SetVideoField(miremex_compressed_video_source* _n, int which)
    {
      
    }
    
    unsafe internal static int GetVideoComponentCount(miremex_compressed_video_source* _n)
    {
      return 0;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool VideoHasFrame(miremex_compressed_video_source* _n, int frame_idx)
    {
      return false;
    }
    
    unsafe internal static long GetVideoFrameTimestamp(miremex_compressed_video_source* _n)
    {
      return 0;
    }
    
    unsafe internal static int GetVideoFrameForTime(miremex_compressed_video_source* _n, long time_instant)
    {
      return -1;
    }
    
    unsafe internal static long GetVideoDuration(miremex_compressed_video_source* _n)
    {
      return 0;
    }
    
    unsafe internal static long GetVideoStartTime(miremex_compressed_video_source* _n)
    {
      return 0;
    }
    
    unsafe internal static int GetSimpleVideoComponents(miremex_simple_video_source* _n)
    {
      return 3;
    }
    
    unsafe internal static mj2_source *ResetMj2SourceHandle(mj2_source* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMj2SourceHandle(mj2_source* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static mj2_target *ResetMj2TargetHandle(mj2_target* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasMj2TargetHandle(mj2_target* _n)
    {
      return *(long*)_n != 0L;
    }
    
    unsafe internal static void ReleaseTiffDir(miremex_tiffdir* _n)
    {
      CloseTiffDir(_n);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool TiffDirIsOpen(miremex_tiffdir* _n)
    {
      return ((*(byte*)_n) != 0);
    }
    
    unsafe internal static miremex_serve *ResetServeHandle(miremex_serve* _n)
    {
      *(long*)_n = 0L;
      return _n;
    }
    
    /// <summary>
    /// Runs ShutdownServe. Memory is freed only through DeleteServe with bit 0 set.
    /// </summary>
    unsafe internal static void DestroyServe(miremex_serve* _n)
    {
      ShutdownServe(_n);
    }
    
    unsafe internal static int GetChannelMappingCount(miremex_channel_mapping* _n)
    {
      return *(int*)_n;
    }
    
    /// <summary>
    /// Calls FinishStripeCompressor with all three extra arguments set to 0. DeleteStripeCompressor
    /// makes the same call before freeing.
    /// </summary>
    unsafe internal static void ResetStripeCompressor(miremex_stripe_compressor* _n)
    {
      FinishStripeCompressor(_n, 0, 0, 0);
    }
    
    unsafe internal static void DestroyStripeDecompressor(miremex_stripe_decompressor* _n)
    {
      FinishStripeDecompressor(_n);
    }
    
    /// <summary>
    /// Rounds num/den up, assuming den &gt; 0, and den == 0 throws DivideByZeroException. For num
    /// &lt;= 0, C# division truncates toward zero, which already rounds up: -7/2 gives -3. For num
    /// &gt; 0, (7-1)/2+1 gives 4, which is the ceiling of 3.5.
    /// </summary>
    internal static int CeilDivide(int num, int den)
    {
      if (num <= 0)
      {
        num = (num / den);
      }
      else
      {
        // Subtracting 1 before dividing cannot overflow because num is at least 1 here, whereas
        // num+den-1 could overflow near int.MaxValue.
        num = (num - 1) / den + 1;
      }
      return num;
    }
    
    /// <summary>
    /// Rounds num/den down, assuming den &gt; 0. Non-negative num truncates directly, and that
    /// truncation already rounds down.
    /// </summary>
    internal static int FloorDivide(int num, int den)
    {
      if (num < 0)
      {
        // For negative num, -1-num is non-negative, so truncation works on it. For example,
        // num=-7, den=2 gives -1-(6/2) = -4, and num=-6, den=2 gives -1-(5/2) = -3. Even
        // int.MinValue maps to int.MaxValue here without overflow.
        num = -1 - (-1 - (num)) / den;
      }
      else
      {
        num = (num / den);
      }
      return num;
    }
    
    /// <summary>
    /// Same rounding as CeilDivide, but computed in long so that large numerators and denominators
    /// do not overflow during the division.
    /// </summary>
    internal static int CeilDivideLong(long num, long den)
    {
      if (num <= 0)
      {
        num = (num / den);
      }
      else
      {
        num = (num - 1) / den + 1;
      }
      // The long quotient is cast to int unchecked, so a result outside the int range keeps only
      // its low 32 bits.
      return (int)num;
    }
    
    internal static int FloorDivideLong(long num, long den)
    {
      if (num < 0)
      {
        num = -1 - (-1 - (num)) / den;
      }
      else
      {
        num = (num / den);
      }
      // Same long-then-int cast as CeilDivideLong, with the same 32-bit limit on the result.
      return (int)num;
    }
    /// <summary>
    /// Finds the managed cache object through the delegator's slot and takes its lock. Each call
    /// here should be paired with CacheDelegatorReleaseLock, which finds the same object through
    /// the same slot.
    /// </summary>
    unsafe internal static void CacheDelegatorAcquireLock(_aux_delegator__miremex_cache* _n)
    {
      GetCache(&_n->slot).acquire_lock();
    }
    
    unsafe internal static void CacheDelegatorReleaseLock(_aux_delegator__miremex_cache* _n)
    {
      GetCache(&_n->slot).release_lock();
    }
    
    unsafe internal static void FlushClientNotifierDelegator(_aux_delegator__miremex_client_notifier* _n)
    {
      
    }
    
    /// <summary>
    /// The nonnative source delegators that follow each look up the managed compressed source
    /// through the slot on every call. They return its answer unchanged, so capabilities, seek
    /// results and positions come from managed code.
    /// </summary>
    unsafe internal static int NonnativeSourceGetCapabilities(_aux_delegator__miremex_compressed_source_nonnative* _n)
    {
      return GetCompressedSource(&_n->slot).get_capabilities();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeSourceSeek(_aux_delegator__miremex_compressed_source_nonnative* _n, long offset)
    {
      return GetCompressedSource(&_n->slot).seek(offset);
    }
    
    unsafe internal static long NonnativeSourceGetPosition(_aux_delegator__miremex_compressed_source_nonnative* _n)
    {
      return GetCompressedSource(&_n->slot).get_pos();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeSourceSetTileheaderScope(_aux_delegator__miremex_compressed_source_nonnative* _n, int tnum, int num_tiles)
    {
      return GetCompressedSource(&_n->slot).set_tileheader_scope(tnum, num_tiles);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeSourceSetPrecinctScope(_aux_delegator__miremex_compressed_source_nonnative* _n, long unique_id)
    {
      return GetCompressedSource(&_n->slot).set_precinct_scope(unique_id);
    }
    
    /// <summary>
    /// Forwards the requested byte count to post_read and returns the count it reports.
    /// </summary>
    unsafe internal static int NonnativeSourceRead(_aux_delegator__miremex_compressed_source_nonnative* _n, int num_bytes)
    {
      return GetCompressedSource(&_n->slot).post_read(num_bytes);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeTargetStartRewrite(_aux_delegator__miremex_compressed_target_nonnative* _n, long backtrack)
    {
      // The nonnative target delegators likewise look up the managed compressed target through the
      // slot and pass their arguments straight through.
      return GetCompressedTarget(&_n->slot).start_rewrite(backtrack);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeTargetEndRewrite(_aux_delegator__miremex_compressed_target_nonnative* _n)
    {
      return GetCompressedTarget(&_n->slot).end_rewrite();
    }
    
    unsafe internal static void NonnativeTargetSetTargetSize(_aux_delegator__miremex_compressed_target_nonnative* _n, long num_bytes)
    {
      GetCompressedTarget(&_n->slot).set_target_size(num_bytes);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool NonnativeTargetWrite(_aux_delegator__miremex_compressed_target_nonnative* _n, int num_bytes)
    {
      return GetCompressedTarget(&_n->slot).post_write(num_bytes);
    }
    unsafe internal static void MessageDelegatorWriteText(_aux_delegator__miremex_message* _n, sbyte* @string)
    {
      // Copies the native null-terminated byte string into a new managed string before calling
      // put_text. The managed side never holds the native pointer.
      GetMessage(&_n->slot).put_text(new string(@string));
    }
    
    unsafe internal static void MessageDelegatorFlush(_aux_delegator__miremex_message* _n, [MarshalAs(UnmanagedType.U1)] bool end_of_message)
    {
      GetMessage(&_n->slot).flush(end_of_message);
    }
    
    unsafe internal static void MessageDelegatorStartMessage(_aux_delegator__miremex_message* _n)
    {
      GetMessage(&_n->slot).start_message();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool RegionCompositorGenerateRegion(_aux_delegator__miremex_region_compositor* _n, miremex_compositor_buf* buffer, miremex_dims buffer_region, miremex_dims bounding_region, int codestream_idx, jpx_metanode node, int painting_param, miremex_coords image_offset, miremex_coords subsampling, [MarshalAs(UnmanagedType.U1)] bool transpose, [MarshalAs(UnmanagedType.U1)] bool vflip, [MarshalAs(UnmanagedType.U1)] bool hflip, miremex_coords expansion_numerator, miremex_coords expansion_denominator, miremex_coords compositing_offset)
    {
      return false;
    }
    
    /// <summary>
    /// Asks the managed compositor for a buffer of at least min_size, with actual_size wrapped so
    /// the compositor can report the size it chose. A null answer is passed back to native code as
    /// a null pointer.
    /// </summary>
    unsafe internal static miremex_compositor_buf *RegionCompositorGetBuffer(_aux_delegator__miremex_region_compositor* _n, miremex_coords min_size, miremex_coords* actual_size, [MarshalAs(UnmanagedType.U1)] bool read_access_required)
    {
      // min_size arrives by value, so its wrapper points at this call's own copy. actual_size
      // points at the caller's storage, so what is written through it reaches native code.
      galsaza.Ckdu_compositor_buf buf = GetRegionCompositor(&_n->slot).allocate_buffer(new galsaza.Ckdu_coords(&min_size), new galsaza.Ckdu_coords(actual_size), read_access_required);
      if (buf == null)
        return null;
      // The native compositor now owns the buffer: it frees it after handing this very object to
      // delete_buffer.
      buf._natively_owned = true;
      // The wrapper is recorded against its native reference, so RegionCompositorReleaseBuffer can
      // later hand the compositor this same managed object again.
      NativeHeap.SetState(buf._get_kref(), buf);
      return buf._get_kref();
    }
    
    /// <summary>
    /// Forwards a native buffer release to the managed compositor's delete_buffer.
    /// </summary>
    unsafe internal static void RegionCompositorReleaseBuffer(_aux_delegator__miremex_region_compositor* _n, miremex_compositor_buf* buf)
    {
      // If no wrapper was registered for the pointer, a fresh wrapper around it is passed instead.
      // In that case delete_buffer receives an object it did not hand out.
      GetRegionCompositor(&_n->slot).delete_buffer(NativeHeap.Find<galsaza.Ckdu_compositor_buf>(buf) ?? new galsaza.Ckdu_compositor_buf(buf));
    }
    unsafe internal static void ThreadSafeMessageFlush(_aux_delegator__miremex_thread_safe_message* _n, [MarshalAs(UnmanagedType.U1)] bool end_of_message)
    {
      
    }
    
    unsafe internal static void ThreadSafeMessageStartMessage(_aux_delegator__miremex_thread_safe_message* _n)
    {
      
    }
    
    /// <summary>
    /// Runs ClearColourConverter, then frees the converter's storage only if bit 0 of flags is set.
    /// It returns _n in both cases. The Delete* routines below follow the same pattern with their
    /// own cleanup call.
    /// </summary>
    unsafe internal static void *DeleteColourConverter(jp2_colour_converter* _n, uint flags)
    {
      ClearColourConverter(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteRangeSet(miremex_range_set* _n, uint flags)
    {
      DestroyRangeSet(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteServe(miremex_serve* _n, uint flags)
    {
      ShutdownServe(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    /// <summary>
    /// The cleanup step here is the same FinishStripeCompressor(_n, 0, 0, 0) call used by
    /// ResetStripeCompressor.
    /// </summary>
    unsafe internal static void *DeleteStripeCompressor(miremex_stripe_compressor* _n, uint flags)
    {
      FinishStripeCompressor(_n, 0, 0, 0);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteStripeDecompressor(miremex_stripe_decompressor* _n, uint flags)
    {
      FinishStripeDecompressor(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteTiffDir(miremex_tiffdir* _n, uint flags)
    {
      CloseTiffDir(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteWindow(miremex_window* _n, uint flags)
    {
      DestroyWindow(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    unsafe internal static void *DeleteWindowPrefs(miremex_window_prefs* _n, uint flags)
    {
      DestroyWindowPrefs(_n);
      if ((flags & 1) != 0)
      {
        delete(_n);
      }
      return _n;
    }
    
    /// <summary>
    /// Treats the slot's 64-bit value as a GCHandle and returns its target. A zero slot makes the
    /// conversion throw InvalidOperationException, and a target of another type makes the cast
    /// throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    unsafe internal static galsaza.Ckdu_thread_safe_message GetManagedMessage(GcHandleSlot* n)
    {
      IntPtr target = new IntPtr(*(long*)n);
      GCHandle handle = (GCHandle)target;
      return ((galsaza.Ckdu_thread_safe_message)handle.Target);
    }
    
    /// <summary>
    /// Retargets the GCHandle already stored in the slot to t, leaving the slot value itself
    /// unchanged. No handle is allocated or freed, so the slot must already hold an allocated
    /// handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    unsafe internal static GcHandleSlot* SetManagedMessage(GcHandleSlot* _n, galsaza.Ckdu_thread_safe_message t)
    {
      IntPtr target = new IntPtr(*(long*)_n);
      GCHandle handle = (GCHandle)target;
      // Because only the handle's target changes, code that reads this slot through
      // GetManagedMessage sees t from now on.
      handle.Target = t;
      return _n;
    }
}
