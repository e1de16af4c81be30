/*
 * Holds a raw native handle in _kval and exposes no members of its own.
 */
using System;
using System.Runtime.ExceptionServices;

namespace galsaza
{
	public class Ckdu_resolution
	{
		protected internal IntPtr _kval;
	}
}
