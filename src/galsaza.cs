/*
 * Wraps native objects in managed classes that each hold a raw pointer, KRef, and forward every
 * method to a MiremexNative or Module1 function with that pointer as the first argument. A wrapper
 * gets its pointer in one of two ways: the public constructor allocates and constructs a native
 * object and owns it, or the internal pointer constructor borrows one that a native call returned
 * and never frees it. Dispose(), Dispose(bool) and the finalizer all lead to Do_dispose, which
 * clears KRef and deletes the native block only when the wrapper owns it. Every forwarding method
 * calls GC.KeepAlive(this) after its native call so the finalizer cannot free the block while the
 * call is still using it. Several classes hold only an IntPtr _kval that nothing here sets.
 */
namespace galsaza {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    public partial class Cjp2_family_src : IDisposable {
        /// <summary>
        /// Pointer to the native object that every forwarding method hands to native code as it
        /// stands. Do_dispose sets it to null, so any call made after disposal passes a null
        /// pointer through to the native side.
        /// </summary>
        protected unsafe jp2_family_src* KRef;

        /// <summary>
        /// True when the pointer was borrowed through the internal constructor; Do_dispose deletes
        /// the native block only while this is false, so a borrowed object is never freed by this
        /// wrapper.
        /// </summary>
        protected internal bool _natively_owned;

        /// <summary>
        /// Gives other wrappers in this assembly the raw pointer so they can pass it to their own
        /// native calls, as Cjp2_family_tgt.open does with Ckdu_compressed_target; ownership stays
        /// with this wrapper.
        /// </summary>
        protected internal unsafe jp2_family_src* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Creates an owned native object in three steps: reserve raw memory, run the native
        /// construct routine on it, then keep the pointer that routine returns.
        /// </summary>
        public unsafe Cjp2_family_src() {
            // initialise instance fields
            _natively_owned = false;
            // The byte count passed here is the size of the raw block; the cast only reinterprets
            // the returned address, and the result can be null if allocation fails.
            jp2_family_src* native_kref = ((jp2_family_src*)MiremexNative.operator_new(80));
            // Becomes true once the block no longer needs freeing by this constructor, either
            // because construct returned normally or because there was no block at all; the
            // finally clause reads it.
            bool native_kref_gotref = false;
            jp2_family_src* my_native_return;
            try {
                if (native_kref != null) {
                    // Construct runs on the already allocated memory and its return value, not
                    // native_kref, becomes KRef.
                    my_native_return = MiremexNative.jp2_family_src_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    // A failed allocation raises no exception here: KRef simply ends up null and
                    // later calls pass that null pointer to native code.
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                // The flag can only still be false here if construct threw, so the raw block is
                // deleted before the exception propagates and the failed constructor leaks
                // nothing.
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            // Keeps the wrapper reachable until the native work above has finished, so the
            // finalizer cannot run Do_dispose part-way through construction.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps a pointer produced by native code, such as the one Cjpx_source.get_ultimate_src
        /// returns; marking it natively owned means disposing this wrapper leaves the native object
        /// intact.
        /// </summary>
        protected internal unsafe Cjp2_family_src(jp2_family_src* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose() suppresses finalization;
        /// Do_dispose(false) then frees the block if this wrapper owns it.
        /// </summary>
        ~Cjp2_family_src() {
            Do_dispose(false);
        }

        /// <summary>
        /// Convenience overload that opens with allow_seeks set to true.
        /// </summary>
        public void open(string fname) {
            open(fname, true);
        }

        public unsafe void open(string fname, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool allow_seeks) {
            // The native routine takes a char pointer, so the string is copied into unmanaged
            // memory as a NUL-terminated ANSI string; characters outside the ANSI code page can
            // change in that conversion.
            IntPtr native_fname = Marshal.StringToHGlobalAnsi(fname);
            try {
                MiremexNative.jp2_family_src_open(KRef, (sbyte*)native_fname, allow_seeks);
            }
            finally {
                // Freed in finally so the unmanaged copy is released even when the native open
                // throws.
                Marshal.FreeHGlobal(native_fname);
            }
            // Without this call, `this` could become unreachable once KRef has been read, and the
            // finalizer could delete the native object while open is still running.
            GC.KeepAlive(this);
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool is_top_level_complete() {
            // Forwards directly to native code and returns its one-byte boolean result unchanged.
            bool result = MiremexNative.jp2_family_src_is_top_level_complete(KRef);
            GC.KeepAlive(this);
            return result;
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            // Copies the pointer and clears the field before deleting, so a second Dispose call or
            // a later finalizer run finds null and deletes nothing.
            jp2_family_src* native_kref = KRef;
            KRef = null;
            // Deletes only when the wrapper allocated the object itself (_natively_owned is false)
            // and a pointer exists; a borrowed pointer or a failed allocation leads to no delete.
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            // Both branches call Do_dispose with the same flag they received; the in_dispose value
            // is passed through unchanged.
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            // Releases the native object now and tells the GC to skip the finalizer, since nothing
            // is left for it to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Cjp2_family_tgt : IDisposable {
        protected unsafe jp2_family_tgt* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jp2_family_tgt* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Follows the same allocate, construct and keep-result sequence as Cjp2_family_src's
        /// constructor, with a different block size and construct routine.
        /// </summary>
        public unsafe Cjp2_family_tgt() {
            // initialise instance fields
            _natively_owned = false;
            jp2_family_tgt* native_kref = ((jp2_family_tgt*)MiremexNative.operator_new(32));
            bool native_kref_gotref = false;
            jp2_family_tgt* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.jp2_family_tgt_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                // Reached with the flag still false only when jp2_family_tgt_construct threw, so
                // the raw block is freed before the exception leaves the constructor.
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Cjp2_family_tgt(jp2_family_tgt* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Cjp2_family_tgt() {
            Do_dispose(false);
        }

        /// <summary>
        /// Opens the native target with a simulated starting position passed as a 64-bit value; no
        /// checking of the value happens on the managed side.
        /// </summary>
        public unsafe void open(long simulated_start_pos) {
            MiremexNative.jp2_family_tgt_open(KRef, simulated_start_pos);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Opens the native target on top of a compressed-target wrapper by passing that wrapper's
        /// raw pointer.
        /// </summary>
        public unsafe void open(Ckdu_compressed_target indirect) {
            miremex_compressed_target* native_indirect;
            // A null argument maps to a null native pointer rather than throwing, so the native
            // routine decides what a missing target means.
            if ((indirect == null)) {
                native_indirect = null;
            }
            else {
                native_indirect = indirect._get_kref();
            }
            // Only the pointer crosses over and `indirect` is not kept alive by this method, so
            // the caller must keep that wrapper undisposed for as long as the native target uses
            // it.
            MiremexNative.jp2_family_tgt_open(KRef, native_indirect);
            GC.KeepAlive(this);
        }

        public unsafe void close() {
            // Forwards to the native close; KRef is left set, so the wrapper still needs Dispose
            // to free an owned block.
            MiremexNative.jp2_family_tgt_close(KRef);
            GC.KeepAlive(this);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jp2_family_tgt* native_kref = KRef;
            KRef = null;
            // Same ownership rule as the other wrappers: only a block this wrapper allocated is
            // deleted.
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Unlike the partial classes, this wrapper is complete in itself, with owned creation,
    /// borrowing, a null test and a direct read of the file position.
    /// </summary>
    public class Cjp2_locator : IDisposable {
        protected unsafe jp2_locator* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jp2_locator* _get_kref() {
            return KRef;
        }

        public unsafe Cjp2_locator() {
            // initialise instance fields
            _natively_owned = false;
            // Requests a small raw block and runs jp2_locator_construct in it; a construct failure
            // frees the block in the finally clause below.
            jp2_locator* native_kref = ((jp2_locator*)MiremexNative.operator_new(8));
            bool native_kref_gotref = false;
            jp2_locator* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.jp2_locator_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Cjp2_locator(jp2_locator* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Cjp2_locator() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jp2_locator* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool is_null() {
            // Asks native code whether the locator is null and returns the answer unchanged.
            bool result = MiremexNative.jp2_locator_is_null(KRef);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe long get_file_pos() {
            // Reads the file position directly from memory with no native call: it takes the first
            // 64-bit value stored at KRef, so it depends on that value sitting at offset zero of
            // the native object.
            long result = (*((long*)(KRef)));
            GC.KeepAlive(this);
            return result;
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Placeholder type: the constructor does nothing, so _kval stays IntPtr.Zero unless other code
    /// sets it.
    /// </summary>
    public class Cjp2_palette {
        /// <summary>
        /// Raw handle field with protected internal access; no code in this document writes or
        /// reads it.
        /// </summary>
        protected internal IntPtr _kval;
        public Cjp2_palette() {
        }
    }

    public class Cjp2_resolution {
        protected internal IntPtr _kval;
        public Cjp2_resolution() {
        }
    }

    /// <summary>
    /// Same empty placeholder form as Cjp2_palette: a parameterless constructor and an unset IntPtr
    /// field.
    /// </summary>
    public class Cjpx_codestream_source {
        protected internal IntPtr _kval;
        public Cjpx_codestream_source() {
        }
    }

    public class Cjpx_codestream_target {
        protected internal IntPtr _kval;
        public Cjpx_codestream_target() {
        }
    }

    public class Cjpx_compatibility {
        protected internal IntPtr _kval;
        public Cjpx_compatibility() {
        }
    }

    public class Cjpx_composition {
        protected internal IntPtr _kval;
        public Cjpx_composition() {
        }
    }

    public class Cjpx_fragment_list {
        protected internal IntPtr _kval;
        public Cjpx_fragment_list() {
        }
    }

    public partial class Cjpx_frame_expander : IDisposable {
        /// <summary>
        /// Only a borrowing constructor exists for this class, so every instance has
        /// _natively_owned set to true and Do_dispose never deletes its block.
        /// </summary>
        protected unsafe jpx_frame_expander* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jpx_frame_expander* _get_kref() {
            return KRef;
        }

        protected internal unsafe Cjpx_frame_expander(jpx_frame_expander* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Cjpx_frame_expander() {
            Do_dispose(false);
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool has_non_covering_members() {
            // Reads the first byte of the native object directly and treats any nonzero value as
            // true; no native function is called.
            bool result = ((*((byte*)(KRef))) != 0);
            GC.KeepAlive(this);
            return result;
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jpx_frame_expander* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class Cjpx_layer_source {
        protected internal IntPtr _kval;
        public Cjpx_layer_source() {
        }
    }

    public class Cjpx_layer_target {
        protected internal IntPtr _kval;
        public Cjpx_layer_target() {
        }
    }

    public class Cjpx_meta_manager {
        protected internal IntPtr _kval;
        public Cjpx_meta_manager() {
        }
    }

    public class Cjpx_metanode {
        protected internal IntPtr _kval;
        public Cjpx_metanode() {
        }
    }

    public class JpxRoi : IDisposable {
        protected unsafe jpx_roi* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jpx_roi* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Owned creation through jpx_roi_construct, with the same cleanup of the raw block if
        /// construct throws.
        /// </summary>
        public unsafe JpxRoi() {
            // initialise instance fields
            _natively_owned = false;
            jpx_roi* native_kref = ((jpx_roi*)MiremexNative.operator_new(20));
            bool native_kref_gotref = false;
            jpx_roi* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.jpx_roi_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe JpxRoi(jpx_roi* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~JpxRoi() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jpx_roi* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Cjpx_source : IDisposable {
        protected unsafe jpx_source* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jpx_source* _get_kref() {
            return KRef;
        }

        public unsafe Cjpx_source() {
            // initialise instance fields
            _natively_owned = false;
            // Owned creation of the native source; if allocation returns null, KRef stays null and
            // no exception is raised.
            jpx_source* native_kref = ((jpx_source*)MiremexNative.operator_new(16));
            bool native_kref_gotref = false;
            jpx_source* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.jpx_source_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Cjpx_source(jpx_source* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Cjpx_source() {
            Do_dispose(false);
        }

        /// <summary>
        /// Returns a wrapper around the family source that the native jpx source reports, or null
        /// when native code returns a null pointer.
        /// </summary>
        public unsafe Cjp2_family_src get_ultimate_src() {
            jp2_family_src* native_return = ((MiremexNative.jpx_source_get_ultimate_src(KRef)));
            if ((native_return == null)) {
                GC.KeepAlive(this);
                return null;
            }
            GC.KeepAlive(this);
            // Each call builds a new borrowing wrapper, so repeated calls give distinct managed
            // objects around the same pointer, and disposing any of them leaves the native object
            // in place.
            return new Cjp2_family_src(native_return);
        }

        /// <summary>
        /// Forwards the layer index straight to native code; range checking, if any, happens there.
        /// </summary>
        public unsafe int get_num_layer_codestreams(int which_layer) {
            int result = ((MiremexNative.jpx_source_get_num_layer_codestreams(KRef, which_layer)));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Passes both indices through unchanged and returns the native codestream id as-is.
        /// </summary>
        public unsafe int get_layer_codestream_id(int which_layer, int which_stream) {
            int result = ((MiremexNative.jpx_source_get_layer_codestream_id(KRef, which_layer, which_stream)));
            GC.KeepAlive(this);
            return result;
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jpx_source* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Cjpx_target : IDisposable {
        protected unsafe jpx_target* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe jpx_target* _get_kref() {
            return KRef;
        }

        public unsafe Cjpx_target() {
            // initialise instance fields
            _natively_owned = false;
            // Owned creation through jpx_target_construct, following the same pattern as the other
            // wrappers.
            jpx_target* native_kref = ((jpx_target*)MiremexNative.operator_new(16));
            bool native_kref_gotref = false;
            jpx_target* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.jpx_target_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Cjpx_target(jpx_target* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Cjpx_target() {
            Do_dispose(false);
        }

        public unsafe Cjp2_output_box write_headers() {
            // Calls the native header writer with the fixed trailing arguments null, null and -1;
            // this overload takes no parameters of its own.
            jp2_output_box* native_return = ((MiremexNative.jpx_target_write_headers(KRef, null, null, -1)));
            if ((native_return == null)) {
                GC.KeepAlive(this);
                return null;
            }
            GC.KeepAlive(this);
            // A non-null result is wrapped in Cjp2_output_box through its pointer constructor; a
            // null result becomes a null return.
            return new Cjp2_output_box(native_return);
        }

        public unsafe Cjp2_output_box write_metadata() {
            // Passes null for both trailing arguments and maps a null result to a null return, as
            // write_headers does.
            jp2_output_box* native_return = ((MiremexNative.jpx_target_write_metadata(KRef, null, null)));
            if ((native_return == null)) {
                GC.KeepAlive(this);
                return null;
            }
            GC.KeepAlive(this);
            return new Cjp2_output_box(native_return);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            jpx_target* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_block {
        /// <summary>
        /// Has no finalizer, Dispose or owning constructor, so this wrapper never frees the native
        /// block and its lifetime is controlled entirely outside it.
        /// </summary>
        protected unsafe miremex_block* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_block* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// The only way to create this wrapper: it takes a pointer that already exists and marks it
        /// natively owned.
        /// </summary>
        protected internal unsafe Ckdu_block(miremex_block* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        /// <summary>
        /// Overload that always passes true for copy_existing.
        /// </summary>
        public unsafe void set_max_passes(int new_passes) {
            MiremexNative.miremex_block_set_max_passes(KRef, new_passes, true);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Forwards both values unchanged; what copy_existing preserves is decided by the native
        /// routine.
        /// </summary>
        public unsafe void set_max_passes(int new_passes, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool copy_existing) {
            MiremexNative.miremex_block_set_max_passes(KRef, new_passes, copy_existing);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Overload that always passes true for copy_existing, like the single-argument
        /// set_max_passes.
        /// </summary>
        public unsafe void set_max_bytes(int new_bytes) {
            MiremexNative.miremex_block_set_max_bytes(KRef, new_bytes, true);
            GC.KeepAlive(this);
        }

        public unsafe void set_max_bytes(int new_bytes, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool copy_existing) {
            MiremexNative.miremex_block_set_max_bytes(KRef, new_bytes, copy_existing);
            GC.KeepAlive(this);
        }

        public Ckdu_coords size {
            get {
                return __property_get_size();
            }
        }

        public Ckdu_dims region {
            get {
                return __property_get_region();
            }
        }

        public unsafe Ckdu_coords __property_get_size() {
            // Wraps the address of the size field inside the native block rather than a copy, so
            // writes through the returned Ckdu_coords change the block itself and the wrapper is
            // valid only while the block exists.
            Ckdu_coords result = new Ckdu_coords(&KRef->size);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe Ckdu_dims __property_get_region() {
            // Like size, this hands out a borrowing wrapper around the field's address, so each
            // read allocates a new wrapper around the same memory.
            Ckdu_dims result = new Ckdu_dims(&KRef->region);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Method form of the max_samples setter; both forward to the same native call.
        /// </summary>
        public unsafe void __property_set_max_samples(int new_samples) {
            MiremexNative.miremex_block_set_max_samples(KRef, new_samples);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Write-only property: there is no getter, and values go straight to native code without
        /// any managed checking.
        /// </summary>
        public unsafe int max_samples {
            set {
                MiremexNative.miremex_block_set_max_samples(KRef, value);
                GC.KeepAlive(this);
            }
        }

        public unsafe void __property_set_max_contexts(int new_contexts) {
            MiremexNative.miremex_block_set_max_contexts(KRef, new_contexts);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Write-only like max_samples; __property_set_max_contexts does the same thing.
        /// </summary>
        public unsafe int max_contexts {
            set {
                MiremexNative.miremex_block_set_max_contexts(KRef, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Forwards to native code; it passes no arguments beyond the block pointer.
        /// </summary>
        public unsafe void finish_timing() {
            MiremexNative.miremex_block_finish_timing(KRef);
            GC.KeepAlive(this);
        }
    }

    public partial class Ckdu_block_decoder : IDisposable {
        protected unsafe miremex_block_decoder* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_block_decoder* _get_kref() {
            return KRef;
        }

        public unsafe Ckdu_block_decoder() {
            // initialise instance fields
            _natively_owned = false;
            // Owned creation of the native decoder with the usual cleanup of the raw block if
            // construct throws.
            miremex_block_decoder* native_kref = ((miremex_block_decoder*)MiremexNative.operator_new(8));
            bool native_kref_gotref = false;
            miremex_block_decoder* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.miremex_block_decoder_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Ckdu_block_decoder(miremex_block_decoder* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_block_decoder() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_block_decoder* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_block_encoder : IDisposable {
        protected unsafe miremex_block_encoder* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_block_encoder* _get_kref() {
            return KRef;
        }

        public unsafe Ckdu_block_encoder() {
            // initialise instance fields
            _natively_owned = false;
            // Same owned creation pattern as Ckdu_block_decoder, using the encoder's construct
            // routine.
            miremex_block_encoder* native_kref = ((miremex_block_encoder*)MiremexNative.operator_new(8));
            bool native_kref_gotref = false;
            miremex_block_encoder* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.miremex_block_encoder_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Ckdu_block_encoder(miremex_block_encoder* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_block_encoder() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_block_encoder* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_channel_mapping : IDisposable {
        protected unsafe miremex_channel_mapping* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_channel_mapping* _get_kref() {
            return KRef;
        }

        public unsafe Ckdu_channel_mapping() {
            // initialise instance fields
            _natively_owned = false;
            // Allocates the mapping's raw block and constructs it; as elsewhere, a null allocation
            // leaves KRef null.
            miremex_channel_mapping* native_kref = ((miremex_channel_mapping*)MiremexNative.operator_new(56));
            bool native_kref_gotref = false;
            miremex_channel_mapping* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.miremex_channel_mapping_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Ckdu_channel_mapping(miremex_channel_mapping* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_channel_mapping() {
            Do_dispose(false);
        }

        /// <summary>
        /// Forwards to native clear; this wrapper keeps no state of its own that would need
        /// resetting.
        /// </summary>
        public unsafe void clear() {
            MiremexNative.miremex_channel_mapping_clear(KRef);
            GC.KeepAlive(this);
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool configure(Cjp2_source jp2_in, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool ignore_alpha) {
            jp2_source* native_jp2_in;
            // A null source maps to a null native pointer instead of throwing.
            if ((jp2_in == null)) {
                native_jp2_in = null;
            }
            else {
                native_jp2_in = jp2_in._get_kref();
            }
            // Returns the native success flag unchanged; jp2_in is not kept alive by this method,
            // so the caller keeps that wrapper alive until the call returns.
            bool result = MiremexNative.miremex_channel_mapping_configure(KRef, native_jp2_in, ignore_alpha);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int num_channels {
            get {
                // The getter reads the count directly as the int at offset zero of the native
                // object, while the setter goes through a native function; the two paths therefore
                // depend on that field layout.
                int result = (*((int*)(KRef)));
                GC.KeepAlive(this);
                return result;
            }
            set {
                // Setting goes through native code, so any reallocation or validation tied to the
                // count happens there rather than in a plain memory write.
                MiremexNative.miremex_channel_mapping_set_num_channels(KRef, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Method forms of the num_channels accessors, using the same direct read and native write.
        /// </summary>
        public unsafe int __property_get_num_channels() {
            int result = (*((int*)(KRef)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void __property_set_num_channels(int num) {
            MiremexNative.miremex_channel_mapping_set_num_channels(KRef, num);
            GC.KeepAlive(this);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_channel_mapping* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_client_notifier : IDisposable {
        protected unsafe miremex_client_notifier* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_client_notifier* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Only a borrowing constructor exists, so this wrapper never deletes its native object.
        /// </summary>
        protected internal unsafe Ckdu_client_notifier(miremex_client_notifier* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_client_notifier() {
            Do_dispose(false);
        }

        /// <summary>
        /// Does nothing in this class; it is virtual so derived classes can supply the notification
        /// behaviour.
        /// </summary>
        public virtual void notify() {
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_client_notifier* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_client_translator : IDisposable {
        protected unsafe miremex_client_translator* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_client_translator* _get_kref() {
            return KRef;
        }

        public unsafe Ckdu_client_translator() {
            // initialise instance fields
            _natively_owned = false;
            // Owned creation of the native translator; a construct exception frees the raw block
            // in the finally clause.
            miremex_client_translator* native_kref = ((miremex_client_translator*)MiremexNative.operator_new(40));
            bool native_kref_gotref = false;
            miremex_client_translator* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.miremex_client_translator_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Ckdu_client_translator(miremex_client_translator* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_client_translator() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_client_translator* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Empty placeholder like the other _kval classes; nothing here ties _kval to native memory.
    /// </summary>
    public class Ckdu_codestream {
        protected internal IntPtr _kval;
        public Ckdu_codestream() {
        }
    }

    public class Ckdu_codestream_comment {
        protected internal IntPtr _kval;
        public Ckdu_codestream_comment() {
        }
    }

    public partial class Ckdu_compositor_buf : IDisposable {
        protected unsafe miremex_compositor_buf* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_compositor_buf* _get_kref() {
            return KRef;
        }

        public unsafe Ckdu_compositor_buf() {
            // initialise instance fields
            _natively_owned = false;
            // Owned creation of the compositor buffer object with the standard construct and
            // cleanup sequence.
            miremex_compositor_buf* native_kref = ((miremex_compositor_buf*)MiremexNative.operator_new(48));
            bool native_kref_gotref = false;
            miremex_compositor_buf* my_native_return;
            try {
                if (native_kref != null) {
                    my_native_return = MiremexNative.miremex_compositor_buf_construct(native_kref);
                    native_kref_gotref = true;
                }
                else {
                    my_native_return = null;
                    native_kref_gotref = true;
                }
            }
            finally {
                if (!(native_kref_gotref)) {
                    MiremexNative.operator_delete(native_kref);
                }
            }
            KRef = my_native_return;
            GC.KeepAlive(this);
        }

        protected internal unsafe Ckdu_compositor_buf(miremex_compositor_buf* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_compositor_buf() {
            Do_dispose(false);
        }

        public unsafe void init(global::System.IntPtr buf, int row_gap) {
            // The IntPtr is reinterpreted as a pointer to 32-bit values and passed as-is; the
            // wrapper neither copies nor pins the memory, so the caller keeps it valid for as long
            // as native code uses it.
            uint* native_buf = ((uint*)(buf.ToPointer()));
            MiremexNative.miremex_compositor_buf_init(KRef, native_buf, row_gap);
            GC.KeepAlive(this);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_compositor_buf* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_compressed_source : IDisposable {
        protected unsafe miremex_compressed_source* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_compressed_source* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Borrowing constructor: marks the pointer natively owned so Do_dispose leaves it alone.
        /// </summary>
        protected internal unsafe Ckdu_compressed_source(miremex_compressed_source* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_compressed_source() {
            Do_dispose(false);
        }

        public unsafe Ckdu_compressed_source() {
            _natively_owned = false;
            // Unlike the other owning constructors, no construct routine runs: KRef is the raw
            // block straight from operator_new, or null if allocation fails, and Do_dispose later
            // deletes it because the flag is false.
            KRef = ((miremex_compressed_source*)MiremexNative.operator_new(8));
            GC.KeepAlive(this);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_compressed_source* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Virtual so a derived class can replace it; the base version forwards KRef to
        /// Module1.SourceGetCapabilities and returns its value.
        /// </summary>
        public virtual unsafe int get_capabilities() {
            int result = Module1.SourceGetCapabilities(KRef);
            GC.KeepAlive(this);
            return result;
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool seek(long offset) {
            // Forwards the 64-bit offset unchanged and returns Module1's success flag.
            bool result = Module1.SourceSeek(KRef, offset);
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe long get_pos() {
            // Returns the position Module1 reports for this native source.
            long result = Module1.SourceGetPosition(KRef);
            GC.KeepAlive(this);
            return result;
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool set_tileheader_scope(int tnum, int num_tiles) {
            // Passes the tile number and tile count straight to Module1 and returns its result.
            bool result = Module1.SourceSetTileheaderScope(KRef, tnum, num_tiles);
            GC.KeepAlive(this);
            return result;
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool set_precinct_scope(long unique_id) {
            // Forwards the 64-bit id unchanged; derived classes may override this like the other
            // virtual source methods.
            bool result = Module1.SourceSetPrecinctScope(KRef, unique_id);
            GC.KeepAlive(this);
            return result;
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class Ckdu_compressed_target : IDisposable {
        protected unsafe miremex_compressed_target* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_compressed_target* _get_kref() {
            return KRef;
        }

        protected internal unsafe Ckdu_compressed_target(miremex_compressed_target* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_compressed_target() {
            Do_dispose(false);
        }

        public unsafe Ckdu_compressed_target() {
            _natively_owned = false;
            // Like Ckdu_compressed_source, this allocates a raw block without any construct call,
            // and Do_dispose deletes it later because the flag is false.
            KRef = ((miremex_compressed_target*)MiremexNative.operator_new(8));
            GC.KeepAlive(this);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_compressed_target* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool start_rewrite(long backtrack) {
            // Virtual forward of the backtrack distance to Module1.TargetStartRewrite; the result
            // is returned unchanged.
            bool result = Module1.TargetStartRewrite(KRef, backtrack);
            GC.KeepAlive(this);
            return result;
        }

        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool end_rewrite() {
            // Returns Module1's result for ending the rewrite; a derived class may override this
            // method.
            bool result = Module1.TargetEndRewrite(KRef);
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe void set_target_size(long num_bytes) {
            // Passes the byte count to Module1 and returns nothing, so any failure is not reported
            // to the caller.
            Module1.TargetSetTargetSize(KRef, num_bytes);
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Usually obtained from Ckdu_block.size as a borrowed view into a native field, so its
    /// accessors read and write that memory directly.
    /// </summary>
    public class Ckdu_coords : IDisposable {
        protected unsafe miremex_coords* KRef;

        protected internal bool _natively_owned;

        protected internal unsafe miremex_coords* _get_kref() {
            return KRef;
        }

        /// <summary>
        /// Used by Ckdu_block to wrap the address of an embedded field, which is why the pointer is
        /// marked natively owned and never deleted here.
        /// </summary>
        protected internal unsafe Ckdu_coords(miremex_coords* _existing_kref) {
            this.KRef = _existing_kref;
            this._natively_owned = true;
        }

        ~Ckdu_coords() {
            Do_dispose(false);
        }

        protected virtual unsafe void Do_dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool in_dispose) {
            miremex_coords* native_kref = KRef;
            KRef = null;
            if (((_natively_owned == false) && (native_kref != null))) {
                MiremexNative.operator_delete(native_kref);
            }
            GC.KeepAlive(this);
        }

        public unsafe int y {
            get {
                // Reads y as the int at offset zero of the pointed-to memory; no native call is
                // made.
                int result = (*((int*)(KRef)));
                GC.KeepAlive(this);
                return result;
            }
            // Writes straight into native memory, so when this object came from Ckdu_block.size
            // the block's own size changes.
            set {
                (*((int*)(KRef))) = value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Method forms of the y accessors, with the same direct read and write at offset zero.
        /// </summary>
        public unsafe int __property_get_y() {
            int result = (*((int*)(KRef)));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void __property_set_y(int y) {
            (*((int*)(KRef))) = y;
            GC.KeepAlive(this);
        }

        public unsafe void from_apparent([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool transp, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool vflip, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool hflip) {
            // Forwards the three orientation flags to native code, which updates the coordinates
            // in place at KRef.
            MiremexNative.miremex_coords_from_apparent(KRef, transp, vflip, hflip);
            GC.KeepAlive(this);
        }

        public unsafe void to_apparent([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool transp, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool vflip, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool hflip) {
            // The counterpart of from_apparent: the same three flags go to the native to_apparent
            // routine, which rewrites the same memory.
            MiremexNative.miremex_coords_to_apparent(KRef, transp, vflip, hflip);
            GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Do_dispose(true);
            }
            else {
                Do_dispose(false);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
