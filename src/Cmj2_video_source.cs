/*
 * Wraps an existing native MJ2 video source, reading track properties and opening per-field
 * streams through it. Instances can be built only from an existing native pointer. Each call
 * passes KRef to Module1 and then keeps the wrapper alive until the call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Cmj2_video_source : Ckdu_compressed_video_source
    {
        protected internal unsafe mj2_video_source* _get_kref()
        {
            return ((mj2_video_source*)this.KRef);
        }
        /// <summary>
        /// Adopts the pointer; no native memory is allocated.
        /// </summary>
        protected internal unsafe Cmj2_video_source(mj2_video_source* _existing_kref) : base((miremex_compressed_video_source*)_existing_kref)
        {
        }
        /// <summary>
        /// Returns the idx assigned to the current track.
        /// </summary>
        public unsafe long get_track_idx()
        {
            // The unsigned native value is widened to long, so the result lies in 0..4294967295
            // and is never negative.
            uint ret = Module1.btl((mj2_video_source*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
        public unsafe short get_compositing_order()
        {
            short ret = Module1.btm((mj2_video_source*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
        public unsafe short get_graphics_mode()
        {
            short ret = Module1.btn((mj2_video_source*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// field_idx is passed unchanged, with no range check on the managed side.
        /// </summary>
        public unsafe int get_stream_idx(int field_idx)
        {
            int ret = Module1.btv((mj2_video_source*)this.KRef, field_idx);
            GC.KeepAlive(this);
            return ret;
        }
        public int open_stream(int field_idx, Cjp2_input_box input_box)
        {
            // No thread environment: env stays null and reaches native code as a null pointer.
            Ckdu_thread_env env = default(Ckdu_thread_env);
            return this.open_stream(field_idx, input_box, env);
        }
        public unsafe int open_stream(int field_idx, Cjp2_input_box input_box, Ckdu_thread_env env)
        {
            // A null input_box or env becomes a null pointer; otherwise each wrapper's own native
            // pointer is passed.
            jp2_input_box* box_kref = (input_box == null) ? null : input_box._get_kref();
            miremex_thread_env* env_kref = (env == null) ? null : env._get_kref();
            int ret = Module1.Mj2VideoSourceOpenStream((mj2_video_source*)this.KRef, field_idx, box_kref, env_kref);
            GC.KeepAlive(this);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool can_open_stream(int field_idx)
        {
            // need_main_header defaults to true.
            bool ret = Module1.btw((mj2_video_source*)this.KRef, field_idx, true);
            GC.KeepAlive(this);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool can_open_stream(int field_idx, [MarshalAs(UnmanagedType.U1)] bool need_main_header)
        {
            bool ret = Module1.btw((mj2_video_source*)this.KRef, field_idx, need_main_header);
            GC.KeepAlive(this);
            return ret;
        }
    }
}
