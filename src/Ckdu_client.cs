/*
 * Wraps a native client that connects to a server, posts windows into request queues, and reports
 * status, received bytes, liveness and idleness per queue. Each operation is one Module1 call made
 * with KRef, followed by GC.KeepAlive. Strings are copied into unmanaged ANSI buffers, which are
 * freed in finally blocks even if the native call throws. Many methods take a queue id. The short
 * overloads default it to -1 or 0 depending on the method. Optional outputs arrive through
 * one-element arrays that may be null.
 */
using System;
using System.Runtime.InteropServices;

namespace galsaza
{
    public class Ckdu_client : Ckdu_cache
    {
        protected internal unsafe miremex_client* _get_kref()
        {
            return ((miremex_client*)this.KRef);
        }
        /// <summary>
        /// Allocates and constructs the native client directly, then uses the Ckdu_cache
        /// constructor that adopts an existing pointer, so no cache slot is registered for this
        /// object.
        /// </summary>
        public unsafe Ckdu_client() : base((miremex_cache*)MiremexNative.miremex_client_construct((miremex_client*)Module1.@new((ulong)sizeof(miremex_client))))
        {
            // The native client was allocated here, so it is marked as not natively owned.
            this._natively_owned = false;
            GC.KeepAlive(this);
        }
        public unsafe void install_context_translator(Ckdu_client_translator translator)
        {
            // A null translator is sent as a null pointer; otherwise the translator's own native
            // pointer is passed.
            miremex_client_translator* native_translator;
            if (translator == null)
                native_translator = null;
            else
                native_translator = translator._get_kref();
            Module1.cau((miremex_client*)this.KRef, native_translator);
            GC.KeepAlive(this);
        }
        public int connect(string server, string proxy, string request, string channel_transport, string cache_dir)
        {
            // Defaults: mode 1 and a null persistent cache source.
            string persistent_cache_source = default(string);
            return this.connect(server, proxy, request, channel_transport, cache_dir, 1, persistent_cache_source);
        }
        public int connect(string server, string proxy, string request, string channel_transport, string cache_dir, int mode)
        {
            // Only persistent_cache_source is defaulted here, to null.
            string persistent_cache_source = default(string);
            return this.connect(server, proxy, request, channel_transport, cache_dir, mode, persistent_cache_source);
        }
        public unsafe int connect(string server, string proxy, string request, string channel_transport, string cache_dir, int mode, string persistent_cache_source)
        {
            // Marshal.StringToHGlobalAnsi returns IntPtr.Zero for a null string, so any null
            // argument reaches native code as a null pointer. FreeHGlobal ignores IntPtr.Zero, so
            // the finally block handles nulls as well.
            IntPtr native_server = Marshal.StringToHGlobalAnsi(server);
            IntPtr native_proxy = Marshal.StringToHGlobalAnsi(proxy);
            IntPtr native_request = Marshal.StringToHGlobalAnsi(request);
            IntPtr native_channel_transport = Marshal.StringToHGlobalAnsi(channel_transport);
            IntPtr native_cache_dir = Marshal.StringToHGlobalAnsi(cache_dir);
            IntPtr native_persistent_cache_source = Marshal.StringToHGlobalAnsi(persistent_cache_source);
            int queue_id;
            try
            {
                // The finally block below frees all six buffers as soon as this call returns, so
                // native code can use the strings only for the duration of the call.
                queue_id = Module1.ClientConnect((miremex_client*)this.KRef, (sbyte*)native_server, (sbyte*)native_proxy, (sbyte*)native_request, (sbyte*)native_channel_transport, (sbyte*)native_cache_dir, mode, (sbyte*)native_persistent_cache_source);
            }
            finally
            {
                Marshal.FreeHGlobal(native_server);
                Marshal.FreeHGlobal(native_proxy);
                Marshal.FreeHGlobal(native_request);
                Marshal.FreeHGlobal(native_channel_transport);
                Marshal.FreeHGlobal(native_cache_dir);
                Marshal.FreeHGlobal(native_persistent_cache_source);
            }
            GC.KeepAlive(this);
            return queue_id;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool is_interactive()
        {
            bool ret = Module1.azm((miremex_client*)this.KRef);
            GC.KeepAlive(this);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool check_compatible_connection(string server, string request)
        {
            // Same defaults as connect: mode 1 and a null persistent cache source.
            string persistent_cache_source = default(string);
            return this.check_compatible_connection(server, request, 1, persistent_cache_source);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool check_compatible_connection(string server, string request, int mode)
        {
            // Only persistent_cache_source is defaulted here, to null.
            string persistent_cache_source = default(string);
            return this.check_compatible_connection(server, request, mode, persistent_cache_source);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool check_compatible_connection(string server, string request, int mode, string persistent_cache_source)
        {
            // As in connect, null strings become null pointers, and the three buffers are freed
            // whether or not the native call throws.
            IntPtr native_server = Marshal.StringToHGlobalAnsi(server);
            IntPtr native_request = Marshal.StringToHGlobalAnsi(request);
            IntPtr native_persistent_cache_source = Marshal.StringToHGlobalAnsi(persistent_cache_source);
            bool ret;
            try
            {
                ret = Module1.ClientCheckCompatibleConnection((miremex_client*)this.KRef, (sbyte*)native_server, (sbyte*)native_request, mode, (sbyte*)native_persistent_cache_source);
            }
            finally
            {
                Marshal.FreeHGlobal(native_server);
                Marshal.FreeHGlobal(native_request);
                Marshal.FreeHGlobal(native_persistent_cache_source);
            }
            GC.KeepAlive(this);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool is_alive(int queue_id)
        {
            bool ret = Module1.ClientIsAlive((miremex_client*)this.KRef, queue_id);
            GC.KeepAlive(this);
            return ret;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool is_alive()
        {
            // Uses queue id -1. This differs from get_status, post_window and
            // get_window_in_progress, whose short overloads use 0.
            return this.is_alive(-1);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool is_idle(int queue_id)
        {
            bool ret = Module1.ClientIsIdle((miremex_client*)this.KRef, queue_id);
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// Returns true only if the current status, <c>get_status</c>, indicates that
        /// all requests have been completed (or no request has ever been made), there
        /// are no active communication channels, and no error is pending.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool is_idle()
        {
            // Uses queue id -1, the same as is_alive().
            return this.is_idle(-1);
        }
        public unsafe void disconnect([MarshalAs(UnmanagedType.U1)] bool keep_transport_open, int timeout_milliseconds, int queue_id, [MarshalAs(UnmanagedType.U1)] bool wait_for_completion)
        {
            // All four values are forwarded unchanged; timeout_milliseconds gets no range check
            // here.
            Module1.ClientDisconnect((miremex_client*)this.KRef, keep_transport_open, timeout_milliseconds, queue_id, wait_for_completion);
            GC.KeepAlive(this);
        }
        public void disconnect()
        {
            // Defaults: keep_transport_open false, a 2000 ms timeout, queue -1 and
            // wait_for_completion true; each longer overload below replaces one more of these in
            // order.
            this.disconnect(false, 2000, -1, true);
        }
        public void disconnect([MarshalAs(UnmanagedType.U1)] bool keep_transport_open)
        {
            this.disconnect(keep_transport_open, 2000, -1, true);
        }
        public void disconnect([MarshalAs(UnmanagedType.U1)] bool keep_transport_open, int timeout_milliseconds)
        {
            this.disconnect(keep_transport_open, timeout_milliseconds, -1, true);
        }
        public void disconnect([MarshalAs(UnmanagedType.U1)] bool keep_transport_open, int timeout_milliseconds, int queue_id)
        {
            this.disconnect(keep_transport_open, timeout_milliseconds, queue_id, true);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool post_window(Ckdu_window window, int queue_id, [MarshalAs(UnmanagedType.U1)] bool preemptive)
        {
            // A null window is sent as a null pointer.
            miremex_window* native_window = (window == null) ? null : window._get_kref();
            bool ret = Module1.ClientPostWindow((miremex_client*)this.KRef, native_window, queue_id, preemptive);
            // Keeps the window wrapper reachable until the native call returns, so it is not
            // collected while native code uses its pointer.
            GC.KeepAlive(window);
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// Return true if the window can be posted for immediate service, either
        /// starting a new window request set, or adding to the current set, unless
        /// the current set is already complete.  If the function returns true, it
        /// also adds a new window to the queue of windows to be posted to the current,
        /// or new window-of-interest set.  You are free to re-use the supplied <c>window</c>
        /// after the function returns, since all it copies all necessary details.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool post_window(Ckdu_window window)
        {
            // Defaults: queue 0 and preemptive true.
            return this.post_window(window, 0, true);
        }
        /// <summary>
        /// Supplies extra parameter.  All other parameters take default values.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool post_window(Ckdu_window window, int queue_id)
        {
            // preemptive defaults to true.
            return this.post_window(window, queue_id, true);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool get_window_in_progress(Ckdu_window window, int queue_id, int[] queue_id_out)
        {
            // A null window is sent as a null pointer, the same as in post_window.
            miremex_window* native_window = (window == null) ? null : window._get_kref();
            // Starts at -1, so if native code leaves it unwritten, the caller's queue_id_out[0]
            // receives -1.
            int matched_queue_id = -1;
            bool ret = Module1.ClientGetWindowInProgress((miremex_client*)this.KRef, native_window, queue_id, &matched_queue_id);
            GC.KeepAlive(window);
            GC.KeepAlive(this);
            // Only element 0 is written; pass null to ignore the matched queue id.
            if (queue_id_out != null)
                queue_id_out[0] = matched_queue_id;
            return ret;
        }
        /// <summary>
        /// Returns true if the window request set is still in progress.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool get_window_in_progress(Ckdu_window window)
        {
            // Queue 0, and the matched queue id is discarded.
            int[] queue_id_out = default(int[]);
            return this.get_window_in_progress(window, 0, queue_id_out);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool get_window_in_progress(Ckdu_window window, int queue_id)
        {
            int[] queue_id_out = default(int[]);
            return this.get_window_in_progress(window, queue_id, queue_id_out);
        }
        /// <summary>
        /// Equivalent to <c>get_status(0)</c>.
        /// </summary>
        public string get_status()
        {
            return this.get_status(0);
        }
        public unsafe string get_status(int queue_id)
        {
            // new string(sbyte*) copies the null-terminated ANSI bytes into a managed string, so
            // the result does not depend on native memory after this line.
            string status = new string(Module1.ClientGetStatus((miremex_client*)this.KRef, queue_id));
            GC.KeepAlive(this);
            return status;
        }
        public long get_received_bytes()
        {
            // Queue -1, with no timing outputs.
            double[] total_seconds = default(double[]);
            double[] non_idle_seconds = default(double[]);
            // Note the argument order: non_idle_seconds comes before total_seconds.
            return this.get_received_bytes(-1, non_idle_seconds, total_seconds);
        }
        public unsafe long get_received_bytes(int queue_id, double[] non_idle_seconds, double[] total_seconds)
        {
            // Both timings start at 0 and are written through their addresses. Each is copied into
            // element 0 of its array only when that array is non-null.
            double non_idle = 0, total = 0;
            long num_bytes = Module1.ClientGetReceivedBytes((miremex_client*)this.KRef, queue_id, &non_idle, &total);
            GC.KeepAlive(this);
            if (non_idle_seconds != null)
                non_idle_seconds[0] = non_idle;
            if (total_seconds != null)
                total_seconds[0] = total;
            return num_bytes;
        }
        public long get_received_bytes(int queue_id)
        {
            double[] total_seconds = default(double[]);
            double[] non_idle_seconds = default(double[]);
            return this.get_received_bytes(queue_id, non_idle_seconds, total_seconds);
        }
        /// <summary>
        /// Same as other version, but retrieves non-idle time too.
        /// </summary>
        public long get_received_bytes(int queue_id, double[] non_idle_seconds)
        {
            // total_seconds stays null, so only non-idle time is returned to the caller.
            double[] total_seconds = default(double[]);
            return this.get_received_bytes(queue_id, non_idle_seconds, total_seconds);
        }
    }
}
