/*
 * Wraps native imaging routines behind managed classes in the galsaza namespace. Ckdu_global_funcs
 * is a set of static helpers: they round integer ratios up or down, and they turn line-buffer
 * wrappers into native pointers (null becomes a null pointer) before calling Module1.
 * Cjp2_colour_converter holds a native pointer that it either allocated itself or borrowed. Each
 * method calls GC.KeepAlive after the native call so the wrapper is not collected while the
 * pointer is in use, and disposal frees the pointer only when the wrapper allocated it. The other
 * classes only hold a raw _kval pointer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace galsaza
{
	public class Ckdu_global_funcs
	{
		/// <summary>
		/// Requires den &gt; 0; den == 0 throws DivideByZeroException. Integer division truncates
		/// toward zero, which is already the ceiling for num &lt;= 0, e.g. -7/2 = -3. For positive
		/// num, (7-1)/2+1 = 4.
		/// </summary>
		public static int ceil_ratio(int num, int den)
		{
			if (num <= 0)
			{
				return num / den;
			}
			return (num - 1) / den + 1;
		}

		public static int floor_ratio(int num, int den)
		{
			// Truncation is already the floor for num >= 0 (7/2 = 3). Negative values are shifted
			// to stay exact: -7 gives -1 - 6/2 = -4.
			if (num < 0)
			{
				return -1 - (-1 - num) / den;
			}
			return num / den;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool jp2_is_superbox(long box_type)
		{
			// The cast to uint keeps only the low 32 bits of box_type.
			return Module1.jp2_is_superbox((uint)box_type);
		}

		public unsafe static void miremex_convert_rgb_to_ycc(Ckdu_line_buf c1, Ckdu_line_buf c2, Ckdu_line_buf c3)
		{
			miremex_line_buf* buf1 = ((c1 == null) ? null : c1._get_kref());
			miremex_line_buf* buf2 = ((c2 == null) ? null : c2._get_kref());
			miremex_line_buf* buf3 = ((c3 == null) ? null : c3._get_kref());
			Module1.miremex_convert_rgb_to_ycc(buf1, buf2, buf3);
		}

		public unsafe static void miremex_convert_ycc_to_rgb(Ckdu_line_buf c1, Ckdu_line_buf c2, Ckdu_line_buf c3)
		{
			miremex_line_buf* buf1 = ((c1 == null) ? null : c1._get_kref());
			miremex_line_buf* buf2 = ((c2 == null) ? null : c2._get_kref());
			miremex_line_buf* buf3 = ((c3 == null) ? null : c3._get_kref());
			// Passes -1 as the width; the overload below takes an explicit width.
			Module1.miremex_convert_ycc_to_rgb(buf1, buf2, buf3, -1);
		}

		public unsafe static void miremex_convert_ycc_to_rgb(Ckdu_line_buf c1, Ckdu_line_buf c2, Ckdu_line_buf c3, int width)
		{
			miremex_line_buf* buf1 = ((c1 == null) ? null : c1._get_kref());
			miremex_line_buf* buf2 = ((c2 == null) ? null : c2._get_kref());
			miremex_line_buf* buf3 = ((c3 == null) ? null : c3._get_kref());
			Module1.miremex_convert_ycc_to_rgb(buf1, buf2, buf3, width);
		}

		public unsafe static int miremex_fseek(IntPtr fp, long offset, int origin)
		{
			// fp must point to a native C runtime FILE structure.
			return Module1.miremex_fseek((_iobuf*)fp.ToPointer(), offset, origin);
		}

		public unsafe static string miremex_get_core_version()
		{
			// Copies the null-terminated native string into a managed string.
			return new string(Module1.miremex_get_core_version());
		}

		public static int miremex_get_num_processors()
		{
			return Module1.miremex_get_num_processors();
		}

		/// <summary>
		/// Same rounding as ceil_ratio, done in 64-bit arithmetic. The unchecked cast to int drops
		/// the high bits of any result outside the int range.
		/// </summary>
		public static int long_ceil_ratio(long num, long den)
		{
			long result;
			if (num <= 0)
			{
				result = num / den;
			}
			else
			{
				result = (num - 1) / den + 1;
			}
			return (int)result;
		}

		/// <summary>
		/// Same rounding as floor_ratio in 64-bit arithmetic, with the same narrowing to int.
		/// </summary>
		public static int long_floor_ratio(long num, long den)
		{
			long result;
			if (num < 0)
			{
				result = -1 - (-1 - num) / den;
			}
			else
			{
				result = num / den;
			}
			return (int)result;
		}
	}

	public class Cjp2_channels
	{
		protected internal IntPtr _kval;
	}

	public class Cjp2_colour
	{
		protected internal IntPtr _kval;
	}

	/// <summary>
	/// The native object is freed only when _natively_owned is false; wrappers built around an
	/// existing pointer never free it.
	/// </summary>
	public class Cjp2_colour_converter : IDisposable
	{
		protected unsafe jp2_colour_converter* _kref;

		protected internal bool _natively_owned;

		private void ReleaseOnDispose()
		{
			Do_dispose(true);
		}

		protected virtual unsafe void Do_dispose([MarshalAs(UnmanagedType.U1)] bool in_dispose)
		{
			// _kref is cleared before the native cleanup, so a second dispose finds null and does
			// nothing.
			jp2_colour_converter* kref = _kref;
			_kref = null;
			if (!_natively_owned && kref != null)
			{
				Module1.bob(kref);
				Module1.delete(kref);
			}
			GC.KeepAlive(this);
		}

		protected internal unsafe jp2_colour_converter* _get_kref()
		{
			return _kref;
		}

		public unsafe Cjp2_colour_converter()
		{
			_natively_owned = false;
			// Allocates 8 bytes and zeroes them, so exists() reports false until the converter is
			// set up. If allocation returns null, _kref stays null.
			jp2_colour_converter* mem = (jp2_colour_converter*)Module1.@new(8ul);
			bool constructed = false;
			jp2_colour_converter* kref;
			try
			{
				if (mem != null)
				{
					*(long*)mem = 0L;
					kref = mem;
					constructed = true;
				}
				else
				{
					kref = null;
					constructed = true;
				}
			}
			finally
			{
				// Frees the allocation if an exception left constructed false.
				if (!constructed)
				{
					Module1.delete(mem);
				}
			}
			_kref = kref;
			GC.KeepAlive(this);
		}

		protected internal unsafe Cjp2_colour_converter(jp2_colour_converter* _existing_kref)
		{
			_kref = _existing_kref;
			_natively_owned = true;
		}

		private void ReleaseOnFinalize()
		{
			Do_dispose(false);
		}

		public unsafe void clear()
		{
			Module1.bob(_kref);
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool exists()
		{
			// Reads the first eight bytes directly, so _kref must not be null.
			bool result = *(long*)_kref != 0;
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool get_wide_gamut()
		{
			bool result = Module1.bod(_kref);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool is_approximate()
		{
			bool result = Module1.boe(_kref);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool is_non_trivial()
		{
			bool result = Module1.bof(_kref);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_lum(Ckdu_line_buf line)
		{
			miremex_line_buf* kref = ((line == null) ? null : line._get_kref());
			// Passes -1 as the width when the caller gives none; the other convert overloads do
			// the same.
			bool result = Module1.bog(_kref, kref, -1);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_lum(Ckdu_line_buf line, int width)
		{
			miremex_line_buf* kref = ((line == null) ? null : line._get_kref());
			bool result = Module1.bog(_kref, kref, width);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_rgb(Ckdu_line_buf red, Ckdu_line_buf green, Ckdu_line_buf blue)
		{
			miremex_line_buf* kref = ((red == null) ? null : red._get_kref());
			miremex_line_buf* kref2 = ((green == null) ? null : green._get_kref());
			miremex_line_buf* kref3 = ((blue == null) ? null : blue._get_kref());
			bool result = Module1.boh(_kref, kref, kref2, kref3, -1);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_rgb(Ckdu_line_buf red, Ckdu_line_buf green, Ckdu_line_buf blue, int width)
		{
			miremex_line_buf* kref = ((red == null) ? null : red._get_kref());
			miremex_line_buf* kref2 = ((green == null) ? null : green._get_kref());
			miremex_line_buf* kref3 = ((blue == null) ? null : blue._get_kref());
			bool result = Module1.boh(_kref, kref, kref2, kref3, width);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_rgb4(Ckdu_line_buf red, Ckdu_line_buf green, Ckdu_line_buf blue, Ckdu_line_buf extra)
		{
			miremex_line_buf* kref = ((red == null) ? null : red._get_kref());
			miremex_line_buf* kref2 = ((green == null) ? null : green._get_kref());
			miremex_line_buf* kref3 = ((blue == null) ? null : blue._get_kref());
			miremex_line_buf* kref4 = ((extra == null) ? null : extra._get_kref());
			bool result = Module1.boi(_kref, kref, kref2, kref3, kref4, -1);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool convert_rgb4(Ckdu_line_buf red, Ckdu_line_buf green, Ckdu_line_buf blue, Ckdu_line_buf extra, int width)
		{
			miremex_line_buf* kref = ((red == null) ? null : red._get_kref());
			miremex_line_buf* kref2 = ((green == null) ? null : green._get_kref());
			miremex_line_buf* kref3 = ((blue == null) ? null : blue._get_kref());
			miremex_line_buf* kref4 = ((extra == null) ? null : extra._get_kref());
			bool result = Module1.boi(_kref, kref, kref2, kref3, kref4, width);
			GC.KeepAlive(this);
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches call Do_dispose, so the result differs only in the flag passed
			// through.
			if (disposing)
			{
				Do_dispose(true);
				return;
			}
			Do_dispose(false);
		}

		/// <summary>
		/// Finalization is suppressed after disposal, because the native memory has already been
		/// released.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public class Cjp2_data_references
	{
		protected internal IntPtr _kval;
	}

	public class Cjp2_dimensions
	{
		protected internal IntPtr _kval;
	}
}
