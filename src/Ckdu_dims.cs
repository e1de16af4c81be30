using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace galsaza {

/**<img src="miremex_dims.png">
   <p>Client-side representation of an integer 2-dimensional rectangle, stored
   as a two-element <code>Ckdu_coords</code> object, for
   position/origin, and a separate two-element <code>Ckdu_coords</code>
   object, for size/
   dimensions.</p>
   This simple object provides a number of services to make it easier to
   manipulate dimensions rectangles, including intersection tests,
   transposition, flipping and comparison functions. */
public class Ckdu_dims : IDisposable
{
  /// <summary>
  /// Null after Do_dispose has run, so any member called on a disposed wrapper passes a null
  /// pointer to native code.
  /// </summary>
  protected unsafe miremex_dims *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      // The pointer is copied and the field cleared before deletion, so a second Dispose call
      // finds null and never deletes the same native object twice.
      miremex_dims *ref_copy = _kref;
      _kref = null;
      // Only objects this wrapper allocated itself are deleted; wrappers built around an existing
      // native pointer leave that object to its native owner.
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      // Keeps this wrapper reachable until the native work above has finished, so the collector
      // cannot finalize it in the middle of the call.
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_dims *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_dims(miremex_dims *_existing_kref)
    {
      // Wrappers made from an existing pointer are always marked natively owned, so disposing them
      // never frees the native object.
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
     Provides read/write access to the <code>pos</code> member of the object.</summary>
   <returns>
     <code>pos</code> member.</returns>
 */
  public unsafe Ckdu_coords
    access_pos()
    {
      // The native rectangle's position is read at the start of the object, so the rectangle
      // pointer is reinterpreted as a pointer to its coordinates.
      miremex_coords *_ref_access_pos = (miremex_coords *) _kref;
      // A disposed or empty wrapper yields null here rather than a wrapper around a null pointer.
      if (_ref_access_pos == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      // The returned coordinates alias this rectangle's storage, so writing through them changes
      // this rectangle, and they become invalid once this rectangle is deleted.
      return new Ckdu_coords(_ref_access_pos);
    }

/** <summary>
   Returns true if the current dims object intersects the supplied 2D
   rectangle.</summary>
   <param name="rhs">Another dims object.</param>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool intersects ( Ckdu_dims rhs )
    {
      bool _res_intersects;
      // A null rhs throws NullReferenceException here, before any native call is made.
      _res_intersects = Module1.apw(_kref,rhs._kref);
      GC.KeepAlive(this);
      return _res_intersects;
    }

/** <summary>
   Determines whether two dimensions objects describe exactly the
   same rectangle.</summary>
   <param name="rhs">Another dims object.</param>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool equals(Ckdu_dims rhs)
    {
      bool _res_equals;
      // A null rhs throws NullReferenceException here, before any native call is made.
      _res_equals = Module1.apy(_kref,rhs._kref);
      GC.KeepAlive(this);
      return _res_equals;
    }

/** <summary>
   Applies a flip to the dimensions of a rectangle to convert them
   from coordinates belonging to what we call the application's
   ``apparent dimensions,'' into the coordinate system associated
   with the flipped dimensions of the original image. The function
   undoes the effect of the <code>to_apparent</code>
   function.</summary>
   <param name="transp">Set if the apparent first dimension
   corresponds to the original (untransposed) image's vertical
   dimension.</param>
   <param name="vflip">Set if vertically flipped image samples are
   treated as the first line of the apparent image.</param>
   <param name="hflip">Set if horizontally flipped image samples are
   treated as the first pixel of the apparent image.</param>
 */
  public unsafe void from_apparent(
                               [MarshalAs(UnmanagedType.U1)] bool transp,
                               [MarshalAs(UnmanagedType.U1)] bool vflip,
                               [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
      // Changes this rectangle in place; it is the inverse of to_apparent when called with the
      // same three flags.
      Module1.aqa(_kref,transp,vflip,hflip);
      GC.KeepAlive(this);
    }

/** <summary>
   Applies a flip to the dimensions of a rectangle to generate
   coordinates relative to the image's apparent dimensions. The function
   undoes the effect of the <code>from_apparent</code>
   function.</summary>
   <param name="transp">Set if the apparent first dimension
   corresponds to the original (untransposed) image's vertical
   dimension.</param>
   <param name="vflip">Set if vertically flipped image
   samples are treated as the first line of the apparent
   image.</param>
   <param name="hflip">Set if horizontally flipped image
   samples are treated as the first pixel of the apparent
   image.</param>
 */
    public unsafe void to_apparent(
                               [MarshalAs(UnmanagedType.U1)] bool transp,
                               [MarshalAs(UnmanagedType.U1)] bool vflip,
                               [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
      // Changes this rectangle in place; calling from_apparent with the same flags restores the
      // original rectangle.
      Module1.aqb(_kref,transp,vflip,hflip);
      GC.KeepAlive(this);
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // Both branches reach Do_dispose, and only the flag differs, so owned native memory is freed
    // on either path.
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  /// <summary>
  /// SuppressFinalize is called after disposal so the collector does not dispose this object a
  /// second time.
  /// </summary>
  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_line_buf.png">
   <p>Client-side representation of line buffers from which or into which
   image samples are to be pulled or pushed.</p>
   <p>Regarding <code>extend_left</code> and <code>extend_right</code>: these
   arguments indicate how many samples should be extended to the left and
   to the right of the region corresponding to the good data.</p>
*/
public class Ckdu_line_buf : IDisposable
{
  /// <summary>
  /// Null after Do_dispose has run; later calls would pass null to native code.
  /// </summary>
  protected unsafe miremex_line_buf *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      // Copying and clearing the field before deletion makes repeated Dispose calls harmless.
      miremex_line_buf *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_line_buf *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  public unsafe Ckdu_line_buf()
    {
      // Objects made by this constructor are owned by the wrapper and are deleted on Dispose; the
      // zeroed buffer has width 0 until pre_create.
      _natively_owned = false;
      _kref = ((miremex_line_buf *) Module1.@new((UInt64)((sizeof(miremex_line_buf)))));
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_line_buf(miremex_line_buf *_existing_kref)
    {
      // The buffer belongs to native code, so this wrapper never deletes it.
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
   Prepares the line buffer for use.</summary>
   <param name="allocator">
     The sample allocator object that will be used to allocate buffering
     storage; may be null.</param>
   <param name="width">Number of "good" samples to be represented by the line.</param>
   <param name="absolute">When set to <code>true</code>, the caller may require access to absolute
     column indices.</param>
   <param name="use_shorts">When <code>true</code>, samples use the 16-bit
     representation; otherwise the 32-bit representation is used.</param>
   <param name="extend_left">Indicates how many extra samples should be
     allocated on the left; 2 if omitted.</param>
   <param name="extend_right">As for <code>extend_left</code>, only to the right.</param>
 */
  public unsafe void pre_create(
                                 Ckdu_sample_allocator allocator,
                                 int width,
                                 [MarshalAs(UnmanagedType.U1)] bool absolute,
                                 [MarshalAs(UnmanagedType.U1)] bool use_shorts)
    {
      // A null allocator is passed through to native code as a null pointer and is not rejected
      // here.
      miremex_sample_allocator *_ref_allocator;
      if (allocator == null) { _ref_allocator = null; }
      else { _ref_allocator = allocator._get_kref(); };
      // Both extensions default to 2 samples, matching the documented default for extend_left.
      Module1.ata(_kref,_ref_allocator,width,absolute,use_shorts,2,2);
      GC.KeepAlive(this);
    }

  public unsafe void pre_create(
                                 Ckdu_sample_allocator allocator,
                                 int width,
                                 [MarshalAs(UnmanagedType.U1)] bool absolute,
                                 [MarshalAs(UnmanagedType.U1)] bool use_shorts,
                                 int extend_left)
    {
      miremex_sample_allocator *_ref_allocator;
      if (allocator == null) { _ref_allocator = null; }
      else { _ref_allocator = allocator._get_kref(); };
      // extend_right still defaults to 2 samples when only extend_left is given.
      Module1.ata(_kref,_ref_allocator,width,absolute,use_shorts,extend_left,2);
      GC.KeepAlive(this);
    }

  public unsafe void pre_create(
                                 Ckdu_sample_allocator allocator,
                                 int width,
                                 [MarshalAs(UnmanagedType.U1)] bool absolute,
                                 [MarshalAs(UnmanagedType.U1)] bool use_shorts,
                                 int extend_left,
                                 int extend_right)
    {
      miremex_sample_allocator *_ref_allocator;
      if (allocator == null) { _ref_allocator = null; }
      else { _ref_allocator = allocator._get_kref(); };
      Module1.ata(_kref,_ref_allocator,width,absolute,use_shorts,extend_left,extend_right);
      GC.KeepAlive(this);
    }

/** <summary>
   Completes the creation of a line buffer prepared with
   <code>pre_create</code>.</summary>
   */
  public unsafe void create()
    {
      // Must follow pre_create, which records the size and layout that this call completes.
      Module1.atb(_kref);
      GC.KeepAlive(this);
    }

/** <summary>
   Returns the ``width'' of the line buffer.</summary>
   <returns><code>width</code> member.</returns>*/
  public unsafe int get_width()
    {
      int _res_width;

      // The width is read straight from the first int of the native buffer, so this relies on that
      // member coming first in the native layout.
      _res_width = *((int *)_kref);
      GC.KeepAlive(this);
      return _res_width;
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_message.png">
   <p>Allows the system to generate textual
   comments for messaging purposes. This object's functions can be used for
   error reporting, warning generation and for
   general purpose diagnostic printing. All management of the client object
   represented by this class is through inherited and overloaded virtual
   functions.</p>*/
public partial class Ckdu_message : IDisposable
{
  /// <summary>
  /// Null for a wrapper that holds no native object; the virtual methods below do not touch it.
  /// </summary>
  protected unsafe miremex_message *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_message *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_message(miremex_message *_existing_kref)
    {
      // The message sink belongs to native code and is never deleted by this wrapper.
      _kref = _existing_kref; _natively_owned = true;
    }

  public unsafe Ckdu_message()
    {
      // A message made in managed code gets a native delegator that hands the text native code
      // writes to it on to this object, held in the delegator's slot until Dispose.
      _natively_owned = false;
      _aux_delegator__miremex_message *_delegator = (_aux_delegator__miremex_message *) Module1.@new((UInt64)(sizeof(_aux_delegator__miremex_message)));
      Module1.SetMessage(Module1.AllocMessageSlot(&_delegator->slot),this);
      _kref = (miremex_message *) _delegator;
      GC.KeepAlive(this);
    }

/** <summary>
   Writes a text message to wherever it should go.</summary>
   <param name="string">Text for output.</param>
 */
  virtual public void put_text(string @string)
    {
    }

/** <summary>
   Same as calling <code>flush(false)</code>.</summary>
 */
  public void flush() { flush(false); }

/** <summary>
   If the derived class makes use of internal memory buffers to store up a
   line or more of text before it is output, this function should be called to
   make sure that nothing is sitting inside those buffers.</summary>
 */
  virtual public void flush([MarshalAs(UnmanagedType.U1)] bool end_of_message)
    {
    }

/** <summary>
   Allows the derived class to start a message afresh.</summary>
 */
  virtual public void start_message()
    {
    }

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      miremex_message *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        {
          Module1.ReleaseMessageSlot(&((_aux_delegator__miremex_message *) ref_copy)->slot);
          Module1.delete(ref_copy);
        }
      GC.KeepAlive(this);
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_metareq.png">
  <p>Client-side handle for a native C++ <code>miremex_metareq</code> object, used to
  identify metadata of interest.</p>
  */
public class Ckdu_metareq : IDisposable
{
  protected unsafe miremex_metareq *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      // The field is cleared before deletion so that a second Dispose call is a no-op.
      miremex_metareq *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_metareq *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_metareq(miremex_metareq *_existing_kref)
    {
      // The request is owned natively and is never deleted through this wrapper.
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
   Determines whether two <code>Ckdu_metareq</code> objects are identical.</summary>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool equals(Ckdu_metareq rhs)
    {
      bool _res_equals;
      // A null rhs throws NullReferenceException before the native comparison runs.
      _res_equals = Module1.ayh(_kref,rhs._kref);
      GC.KeepAlive(this);
      return _res_equals;
    }

/** <summary>
   Returns the box type, as for the <code>box_type</code> property.</summary>
 */
  public unsafe long __property_get_box_type()
    {
      uint _res_get_box_type;

      // The box type is read from the first native field as an int and reinterpreted as unsigned,
      // so values with the top bit set come back as positive longs; for example, a stored -1 is
      // returned as 4294967295.
      _res_get_box_type = (uint) *((int *)_kref);
      GC.KeepAlive(this);
      return _res_get_box_type;
    }

/** <summary>
   Used to identify a specific type of metadata that is being sought.</summary>
 */
  public unsafe long box_type
    {
      get
        {
          uint _res_get_box_type;

          // Same read as __property_get_box_type; the two must stay in step if the native layout
          // changes.
          _res_get_box_type = (uint) *((int *)_kref);
          GC.KeepAlive(this);
          return _res_get_box_type;
        }
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_multi_analysis.png">
*/
public class Ckdu_multi_analysis
{
  protected internal IntPtr _kval;
}

/**<img src="miremex_multi_synthesis.png">
*/
public class Ckdu_multi_synthesis
{
  protected internal IntPtr _kval;
}

/**<img src="miremex_node.png">
*/
public class Ckdu_node
{
  protected internal IntPtr _kval;
}

/**<img src="miremex_output.png">
   <p>Client-side representation of a native C++ <code>miremex_output</code> object,
   used for writing words to an output target.</p>*/
public partial class Ckdu_output : IDisposable
{
  protected unsafe miremex_output *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_output *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_output(miremex_output *_existing_kref)
    {
      // The output target is always native-owned when it is wrapped from an existing pointer.
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
   Outputs a word to the output target.</summary>
   <returns>
     The value returned by the native output function.</returns>
   <param name="word">The next item to output. The <code>long</code> version passes
     the value as an unsigned 32-bit word; the <code>int</code> version passes
     only its low 16 bits, treated as unsigned.</param>
 */
  public unsafe int put(long word)
    {
      int _res_put;

      // The cast keeps the low 32 bits of the long; for example, 0x1_0000_0005 is sent as 5.
      _res_put = Module1.aoo(_kref,(uint) word);
      GC.KeepAlive(this);
      return _res_put;
    }

  public unsafe int put(int word)
    {
      int _res_put;

      // Only the low 16 bits of the int are sent; for example, 0x12345 is sent as 0x2345, and -1
      // is sent as 65535.
      _res_put = Module1.aoo(_kref,(ushort) word);
      GC.KeepAlive(this);
      return _res_put;
    }

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      miremex_output *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_params.png">
   <p>Client-side representation of a native C++ <code>miremex_params</code>
   object. The object cannot be put to work until it has first been linked
   to a parameter tree using its <code>link</code> function.</p>*/
public partial class Ckdu_params : IDisposable
{
  protected unsafe miremex_params *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_params *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_params(miremex_params *_existing_kref)
    {
      // Objects reached through the parameter tree are native-owned and are never deleted by these
      // wrappers.
      _kref = _existing_kref; _natively_owned = true;
    }

  /// <summary>
  ///   Makes the native object of the cluster that the subclass being built stands for.
  /// </summary>
  protected unsafe Ckdu_params()
    {
      _natively_owned = false;
      Type _cluster = GetType();
      while (_cluster.BaseType != typeof(Ckdu_params)) _cluster = _cluster.BaseType;
      IntPtr _name = Marshal.StringToHGlobalAnsi(_cluster.Name.Substring(1,3));
      _kref = MiremexNative.params_construct((miremex_params *) Module1.@new((UInt64)(sizeof(miremex_params))),(sbyte *) _name);
      Marshal.FreeHGlobal(_name);
      GC.KeepAlive(this);
    }

/** <summary>
   Links this object into the parameter tree of <code>existing</code>.
   After the call, this object no longer owns its native object.</summary>
   <returns>
     Returns null if the native call returns NULL; otherwise, a reference to the
     linked object.</returns>
   <param name="existing">Object whose parameter tree is to be linked to; may be null.</param>
   <param name="tile_idx">Tile index.</param>
   <param name="comp_idx">Component index.</param>
   <param name="num_tiles">Total number of tiles.</param>
   <param name="num_comps">Total number of components.</param>
 */
  public unsafe Ckdu_params link(Ckdu_params existing,int tile_idx,int comp_idx,int num_tiles,int num_comps)
    {
      miremex_params *_res_link;
      miremex_params *_ref_existing;
      // A null existing is passed to native code as a null pointer.
      if (existing == null) { _ref_existing = null; }
      else { _ref_existing = existing._kref; };

      _res_link = Module1.cch(_kref,_ref_existing,tile_idx,comp_idx,num_tiles,num_comps);
      _natively_owned=true;
      if (_res_link == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      // The returned wrapper does not own the linked object.
      return new Ckdu_params(_res_link);
    }

/** <summary>
   Creates a blank new instance of the same type of object.</summary>
   <returns>
     Returns null if the native call returns NULL; otherwise, an unlinked
     instance of the appropriate type of <code>Ckdu_params</code> object.</returns>
 */
  public unsafe Ckdu_params new_instance()
    {
      miremex_params *_res_new_instance;

      // Any instance returned here is wrapped as natively owned, so this wrapper never frees it.
      _res_new_instance = Module1.cci(_kref);
      if (_res_new_instance == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_new_instance);
    }

/** <summary>
   Copies parameters from <code>source_tile</code> of <code>source</code> into
   <code>target_tile</code> of this object's tree. Omitted arguments default to
   <code>instance</code> -1, <code>skip_components</code> 0,
   <code>discard_levels</code> 0 and false for the flip flags.</summary>
   <param name="source">Parameters to copy from; may be null.</param>
   <param name="source_tile">Source tile index.</param>
   <param name="target_tile">Target tile index.</param>
   <param name="instance">Instance to copy.</param>
   <param name="skip_components">Number of components to skip.</param>
   <param name="discard_levels">Number of discarded resolution levels.</param>
   <param name="transpose">Transpose flag.</param>
   <param name="vflip">Vertical flip flag.</param>
   <param name="hflip">Horizontal flip flag.</param>
 */
  public unsafe void copy_from(
                               Ckdu_params source,
                               int source_tile, int target_tile,
                               int instance,
                               int skip_components,
                               int discard_levels,
                               [MarshalAs(UnmanagedType.U1)] bool transpose,
                               [MarshalAs(UnmanagedType.U1)] bool vflip,
                               [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
      miremex_params *_ref_source;
      // A null source is passed through to native code as a null pointer.
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,skip_components,discard_levels,transpose,vflip,hflip);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(Ckdu_params source,int source_tile,int target_tile)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      // Uses the same defaults as the full overload: instance -1, no skipped components, no
      // discarded levels and no flips.
      Module1.ccj(_kref,_ref_source,source_tile,target_tile,-1,0,0,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(Ckdu_params source,int source_tile,int target_tile,int instance)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,0,0,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(
                               Ckdu_params source,
                               int source_tile, int target_tile,
                               int instance,
                               int skip_components)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,skip_components,0,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(
                               Ckdu_params source,
                               int source_tile, int target_tile,
                               int instance, int skip_components,
                               int discard_levels)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,skip_components,discard_levels,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(
                               Ckdu_params source,
                               int source_tile, int target_tile,
                               int instance, int skip_components,
                               int discard_levels,
                               [MarshalAs(UnmanagedType.U1)] bool transpose)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,skip_components,discard_levels,transpose,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_from(
                               Ckdu_params source,
                               int source_tile, int target_tile,
                               int instance, int skip_components,
                               int discard_levels,
                               [MarshalAs(UnmanagedType.U1)] bool transpose,
                               [MarshalAs(UnmanagedType.U1)] bool vflip)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.ccj(_kref,_ref_source,source_tile,target_tile,instance,skip_components,discard_levels,transpose,vflip,false);
      GC.KeepAlive(this);
    }

/** <summary>
   Copies all parameters of <code>source</code> into this object's tree.
   Omitted arguments default to 0, 0, <code>false</code>, <code>false</code>
   and <code>false</code>, in parameter order.</summary>
   <param name="source">Parameters to copy from; may be null.</param>
   <param name="skip_components">Number of components to skip.</param>
   <param name="discard_levels">Discard levels for resolution scaling.</param>
   <param name="transpose">Transpose the dimensions of the data.</param>
   <param name="vflip">Vertically flip the rendering orientation.</param>
   <param name="hflip">Horizontally flip the rendering orientation.</param>
 */
  public unsafe void copy_all(
                              Ckdu_params source,
                              int skip_components,
                              int discard_levels,
                              [MarshalAs(UnmanagedType.U1)] bool transpose,
                              [MarshalAs(UnmanagedType.U1)] bool vflip,
                              [MarshalAs(UnmanagedType.U1)] bool hflip)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      // The shorter overloads below forward to this native call with zeros and false for every
      // omitted argument.
      Module1.cck(_kref,_ref_source,skip_components,discard_levels,transpose,vflip,hflip);
      GC.KeepAlive(this);
    }

  public unsafe void copy_all(Ckdu_params source) {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.cck(_kref,_ref_source,0,0,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_all(Ckdu_params source,int skip_components)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.cck(_kref,_ref_source,skip_components,0,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_all(Ckdu_params source,int skip_components,int discard_levels)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.cck(_kref,_ref_source,skip_components,discard_levels,false,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_all(
                              Ckdu_params source,
                              int skip_components, int discard_levels,
                              [MarshalAs(UnmanagedType.U1)] bool transpose)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.cck(_kref,_ref_source,skip_components,discard_levels,transpose,false,false);
      GC.KeepAlive(this);
    }

  public unsafe void copy_all(
                              Ckdu_params source,
                              int skip_components, int discard_levels,
                              [MarshalAs(UnmanagedType.U1)] bool transpose,
                              [MarshalAs(UnmanagedType.U1)] bool vflip)
    {
      miremex_params *_ref_source;
      if (source == null) { _ref_source = null; }
      else { _ref_source = source._kref; };

      Module1.cck(_kref,_ref_source,skip_components,discard_levels,transpose,vflip,false);
      GC.KeepAlive(this);
    }

/** <summary>
   Provides access to a parameter cluster by its sequence index.</summary>
   <returns>
     Returns null if the native call returns NULL; otherwise, the cluster.</returns>
 */
  public unsafe Ckdu_params access_cluster(int sequence_idx)
    {
      miremex_params *_res_access_cluster;

      // A null result means no cluster exists at that index, and null is returned instead of a
      // wrapper.
      _res_access_cluster = Module1.ccl(_kref,sequence_idx);
      if (_res_access_cluster == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_cluster);
    }

/** <summary>
   Returns access to a related parameter object in the parameter tree.
   Omitted arguments default to <code>inst_idx</code> 0 and
   <code>read_only</code> false.</summary>
   <returns>
     Returns null if the native call returns NULL.
   </returns>
   <param name="tile_idx">Tile index.</param>
   <param name="comp_idx">Component index.</param>
   <param name="inst_idx">Instance index.</param>
   <param name="read_only">Requests read-only access.</param>
 */
  public unsafe Ckdu_params access_relation(
                                            int tile_idx, int comp_idx,
                                            int inst_idx,
                                            [MarshalAs(UnmanagedType.U1)] bool read_only)
    {
      miremex_params *_res_access_relation;

      // The returned wrapper is always marked natively owned and is never deleted through it.
      _res_access_relation = Module1.ccm(_kref,tile_idx,comp_idx,inst_idx,read_only);
      if (_res_access_relation == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_relation);
    }

  public unsafe Ckdu_params access_relation(int tile_idx,int comp_idx)
    {
      miremex_params *_res_access_relation;

      _res_access_relation = Module1.ccm(_kref,tile_idx,comp_idx,0,false);
      if (_res_access_relation == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_relation);
    }

  public unsafe Ckdu_params access_relation(int tile_idx,int comp_idx,int inst_idx)
    {
      miremex_params *_res_access_relation;

      _res_access_relation = Module1.ccm(_kref,tile_idx,comp_idx,inst_idx,false);
      if (_res_access_relation == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_relation);
    }

/** <summary>
   Returns access to the unique parameter object for the given tile,
   component and instance; <code>inst_idx</code> defaults to 0.</summary>
   <param name="tile_idx">Tile index.</param>
   <param name="comp_idx">Component index.</param>
   <param name="inst_idx">Parameter instance index.</param>
 */
  public unsafe Ckdu_params access_unique(int tile_idx,int comp_idx)
    {
      miremex_params *_res_access_unique;

      // inst_idx defaults to 0 in this shorter overload.
      _res_access_unique = Module1.ccn(_kref,tile_idx,comp_idx,0);
      if (_res_access_unique == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_unique);
    }

  public unsafe Ckdu_params access_unique(int tile_idx,int comp_idx,int inst_idx)
    {
      miremex_params *_res_access_unique;

      _res_access_unique = Module1.ccn(_kref,tile_idx,comp_idx,inst_idx);
      if (_res_access_unique == null)
        {
          GC.KeepAlive(this);
          return null;
        }
      GC.KeepAlive(this);
      return new Ckdu_params(_res_access_unique);
    }

/** <summary>
   Clears the marks of all the attributes in the tree rooted at this
   object, so that the <code>any_changes</code> function can be used to determine whether
   any changes are made later.</summary>
 */
  public unsafe void clear_marks()
    {
      // This must run before the changes that any_changes is meant to detect.
      Module1.cco(_kref);
      GC.KeepAlive(this);
    }

/** <summary>
   Determines whether any attribute in the tree has been changed since the
   marks were last cleared.</summary>
   <returns>
     <code>true</code> if any marks are found to be set.</returns>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool any_changes()
    {
      bool _res_any_changes;

      _res_any_changes = Module1.ccp(_kref);
      GC.KeepAlive(this);
      return _res_any_changes;
    }

/** <summary>
   Determines whether a tile header is redundant, in the event that it
   contains the same parameter settings as the main header.</summary>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool check_typical_tile(int tile_idx)
    {
      bool _res_check_typical_tile;

      // A null pointer is always passed as the third native argument, so it cannot be supplied
      // through this wrapper.
      _res_check_typical_tile = Module1.ccq(_kref,tile_idx,IntPtr.Zero);
      GC.KeepAlive(this);
      return _res_check_typical_tile;
    }

/** <summary>
   Writes marker segments to the supplied output object.</summary>
   <param name="out">The target to which marker segments are to be written; may be null.</param>
   <param name="which_tile">Tile whose attributes are to be written.</param>
   <param name="tpart_idx">The tile part index to which information applies.</param>
   <returns>
     The value returned by the native function.</returns>
 */
  public unsafe int generate_marker_segments(Ckdu_output @out,int which_tile,int tpart_idx)
    {
      int _res_generate_marker_segments;
      miremex_output *_ref_out;
      // A null output is passed as a null native pointer.
      if (@out == null) { _ref_out = null; }
      else { _ref_out = @out._get_kref(); };

      _res_generate_marker_segments = Module1.ccs(_kref,_ref_out,which_tile,tpart_idx);
      GC.KeepAlive(this);
      return _res_generate_marker_segments;
    }

/** <summary>
   Writes out a text description of the attributes to the supplied
   output object, for the range of tiles from <code>min_tile</code> to
   <code>max_tile</code>. <code>skip_derived</code> defaults to true.</summary>
   <param name="output">Output text object.</param>
   <param name="min_tile">First tile whose attributes are to be textualized.</param>
   <param name="max_tile">Last tile whose attributes are to be textualized.</param>
   <param name="skip_derived">Indicates that derived attributes are to be
     skipped.</param>
 */
  public unsafe void textualize_attributes(Ckdu_message output,int min_tile,int max_tile,[MarshalAs(UnmanagedType.U1)] bool skip_derived)
    {
      // Unlike the other parameter arguments, a null output is not checked and throws
      // NullReferenceException here.
      Module1.ccx(_kref,output._get_kref(),min_tile,max_tile,skip_derived);
      GC.KeepAlive(this);
    }

  public unsafe void textualize_attributes(Ckdu_message output,int min_tile,int max_tile)
    {
      Module1.ccx(_kref,output._get_kref(),min_tile,max_tile,true);
      GC.KeepAlive(this);
    }

  public unsafe void textualize_attributes(Ckdu_message output)
    {
      // This native overload takes no tile range.
      Module1.ccx(_kref,output._get_kref(),true);
      GC.KeepAlive(this);
    }

  public unsafe void textualize_attributes(Ckdu_message output,[MarshalAs(UnmanagedType.U1)] bool skip_derived)
    {
      Module1.ccx(_kref,output._get_kref(),skip_derived);
      GC.KeepAlive(this);
    }

/** <summary>
   Lists and describes all attributes in the tree managed by this object.</summary>
   <param name="output">Text output object, derived from
     <code>Ckdu_message</code>.</param>
   <param name="include_comments">If true, attribute lines are followed
     by comments; defaults to true.</param>
 */
  public unsafe void describe_attributes(Ckdu_message output)
    {
      // A null output throws NullReferenceException here; comments are included by default.
      Module1.ccy(_kref,output._get_kref(),true);
      GC.KeepAlive(this);
    }

  public unsafe void describe_attributes(Ckdu_message output,[MarshalAs(UnmanagedType.U1)] bool include_comments)
    {
      Module1.ccy(_kref,output._get_kref(),include_comments);
      GC.KeepAlive(this);
    }

/** <summary>
   Same as calling <code>finalize(false)</code>.</summary>
 */
  public void finalize() { finalize(false); }

/** <summary>
   Finalizes this object's attributes; <code>after_reading</code> is true when they
   were read from a codestream.</summary>
 */
  public unsafe void finalize([MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
      Module1.cda(_kref,after_reading);
      GC.KeepAlive(this);
    }

/** <summary>
   Carries out finalization of the parameter tree, optionally for a single
   tile; <code>after_reading</code> defaults to false.</summary>
 */
  public unsafe void finalize_all(int tile_idx)
    {
      // after_reading defaults to false.
      Module1.cdb(_kref,tile_idx,false);
      GC.KeepAlive(this);
    }

  public unsafe void finalize_all(int tile_idx,[MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
      Module1.cdb(_kref,tile_idx,after_reading);
      GC.KeepAlive(this);
    }

  public unsafe void finalize_all()
    {
      // This overload has no tile index and goes to the native overload without one.
      Module1.cdb(_kref,false);
      GC.KeepAlive(this);
    }

  public unsafe void finalize_all([MarshalAs(UnmanagedType.U1)] bool after_reading)
    {
      Module1.cdb(_kref,after_reading);
      GC.KeepAlive(this);
    }

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      miremex_params *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_precinct.png">
*/
public class Ckdu_precinct
{
  protected internal IntPtr _kval;
}

/**<img src="miremex_pull_ifc.png">
<p>Client-side representation of a native C++ <code>miremex_pull_ifc</code>
   object, for use as a pull interface.</p>*/
public class Ckdu_pull_ifc : IDisposable
{
  protected unsafe miremex_pull_ifc *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      miremex_pull_ifc *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_pull_ifc *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  public unsafe Ckdu_pull_ifc()
    {
      // Objects made by this constructor are owned by the wrapper and are deleted on Dispose.
      _natively_owned = false;
      {
        miremex_pull_ifc *_res_ifc;
        // Only one long of storage is allocated, and it is zeroed below, so exists() reports false
        // until the native side fills it in.
        miremex_pull_ifc *_ifc = ((miremex_pull_ifc *) Module1.@new((UInt64)((sizeof(long)))));
        try
          {
            // A null allocation leaves _kref null, and a later call to exists() would then
            // dereference a null pointer.
            if (_ifc != null)
              {
                *((long *) _ifc) = 0L;
                _res_ifc = _ifc;
              }
            else
              {
                _res_ifc = null;
              }
          }
        catch
          {
            // Frees the partly built object before rethrowing, so a failure here does not leak it.
            Module1.delete(_ifc);
            throw;
          }
        _kref = _res_ifc;
      }
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_pull_ifc(miremex_pull_ifc *_existing_kref)
    {
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
   Verifies whether or not the object actually refers to a native C++ <code>miremex_pull_ifc</code> structure.</summary>
   <returns><code>true</code> if the <code>miremex_pull_ifc</code> structure actually exists.</returns>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool exists()
    {
      bool _res_exists;
      // The interface counts as present when its first native word is not zero, and a new instance
      // starts with that word set to zero.
      _res_exists = (*((long *) _kref) != 0L);
      GC.KeepAlive(this);
      return _res_exists;
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

/**<img src="miremex_push_ifc.png">
<p>Client-side representation of a native C++ <code>miremex_push_ifc</code>
   object, for use as a push interface.</p>*/
public class Ckdu_push_ifc : IDisposable
{
  protected unsafe miremex_push_ifc *_kref;
    // Holds C++ version of the object; may be NULL.
  protected internal bool _natively_owned;
    // If true, object acts as front end for native C++ object.

  protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
    {
      miremex_push_ifc *ref_copy = _kref;
      _kref = null;
      if (!_natively_owned && (ref_copy != null))
        Module1.delete(ref_copy);
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe miremex_push_ifc *_get_kref() { return _kref; }
    // This level of abstraction is required for access across assemblies,
    // since "_kref" is protected.

  public unsafe Ckdu_push_ifc()
    {
      _natively_owned = false;
      {
        miremex_push_ifc *_res_ifc;
        // Allocates and zeroes a single long, as the pull interface constructor does, so exists()
        // is false at first.
        miremex_push_ifc *_ifc = ((miremex_push_ifc *) Module1.@new((UInt64)((sizeof(long)))));
        try
          {
            if (_ifc != null)
              {
                *((long *) _ifc) = 0L;
                _res_ifc = _ifc;
              }
            else
              {
                _res_ifc = null;
              }
          }
        catch
          {
            // Frees the allocation before rethrowing, so the failure does not leak native memory.
            Module1.delete(_ifc);
            throw;
          }
        _kref = _res_ifc;
      }
      GC.KeepAlive(this);
    }

  /// <summary>
  ///   For internal use only.
  /// </summary>
  protected internal unsafe Ckdu_push_ifc(miremex_push_ifc *_existing_kref)
    {
      _kref = _existing_kref; _natively_owned = true;
    }

/** <summary>
   Verifies whether or not the object actually refers to a native C++ <code>miremex_push_ifc</code> structure.</summary>
   <returns><code>true</code> if the <code>miremex_push_ifc</code> structure actually exists.</returns>
 */
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool exists()
    {
      bool _res_exists;
      // Any value other than zero in the first word means the interface exists.
      _res_exists = (*((long *) _kref) != 0L);
      GC.KeepAlive(this);
      return _res_exists;
    }

  // The following function releases the native C++ object.
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
    {
      Do_dispose(true);
      return;
    }
    Do_dispose(false);
  }

  public void Dispose() { Dispose(true);  GC.SuppressFinalize(this); }  // Call Do_dispose with "in_dispose" true.
}

}
