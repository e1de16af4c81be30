/*
 * Wraps a native MJ2 video target and sets track properties on it. Some long arguments are
 * narrowed to the native 32-bit width.
 */
using System;

namespace galsaza
{
    public class Cmj2_video_target : Ckdu_compressed_video_target
    {
        protected internal unsafe mj2_video_target* _get_kref()
        {
            return ((mj2_video_target*)this.KRef);
        }
        /// <summary>
        /// Returns the idx assigned to the current track.
        /// </summary>
        public unsafe long get_track_idx()
        {
            // Widened from uint, so the result is never negative.
            uint ret = Module1.cax((mj2_video_target*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
        public unsafe void set_compositing_order(short layer_idx)
        {
            Module1.cay((mj2_video_target*)this.KRef, layer_idx);
            GC.KeepAlive(this);
        }
        public unsafe void set_graphics_mode(short graphics_mode)
        {
            // Missing colour operands are sent as 0. For example, set_graphics_mode(m, 5) sends
            // op_red 5, op_green 0 and op_blue 0.
            Module1.caz((mj2_video_target*)this.KRef, graphics_mode, 0, 0, 0);
            GC.KeepAlive(this);
        }
        public unsafe void set_graphics_mode(short graphics_mode, short op_red)
        {
            Module1.caz((mj2_video_target*)this.KRef, graphics_mode, op_red, 0, 0);
            GC.KeepAlive(this);
        }
        public unsafe void set_graphics_mode(short graphics_mode, short op_red, short op_green)
        {
            Module1.caz((mj2_video_target*)this.KRef, graphics_mode, op_red, op_green, 0);
            GC.KeepAlive(this);
        }
        public unsafe void set_graphics_mode(short graphics_mode, short op_red, short op_green, short op_blue)
        {
            Module1.caz((mj2_video_target*)this.KRef, graphics_mode, op_red, op_green, op_blue);
            GC.KeepAlive(this);
        }
        public unsafe void set_timescale(long ticks_per_second)
        {
            // unchecked keeps only the low 32 bits without throwing: 4294967296 becomes 0, and -1
            // becomes 4294967295.
            Module1.cbe((mj2_video_target*)this.KRef, unchecked((uint)ticks_per_second));
            GC.KeepAlive(this);
        }
        public unsafe void set_field_order(int order)
        {
            // Any int is cast to miremex_field_order, including values that name no member of the
            // enum.
            Module1.cbf((mj2_video_target*)this.KRef, (miremex_field_order)order);
            GC.KeepAlive(this);
        }
        public unsafe void set_max_frames_per_chunk(long max_frames)
        {
            // Truncated to 32 bits in the same way as set_timescale.
            Module1.cbg((mj2_video_target*)this.KRef, unchecked((uint)max_frames));
            GC.KeepAlive(this);
        }
        public unsafe void set_frame_period(long num_ticks)
        {
            // Passed as a full 64-bit value with no narrowing.
            Module1.cbh((mj2_video_target*)this.KRef, num_ticks);
            GC.KeepAlive(this);
        }
    }
}
