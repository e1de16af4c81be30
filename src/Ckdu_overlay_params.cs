/*
 * Wraps a native overlay-parameters pointer: every accessor passes that pointer, plus any
 * arguments, straight to a Module1 routine and returns its result.
 */
using System.Diagnostics.CodeAnalysis;

namespace galsaza {
public class Ckdu_overlay_params {
	protected internal unsafe miremex_overlay_params *_get_kref() {
		return _kref;
	}
	/// <summary>
	/// Null until the constructor stores a pointer; accessors pass it on unchecked.
	/// </summary>
	protected unsafe miremex_overlay_params *_kref = null;
	protected internal bool _natively_owned;
	
	/// <summary>
	/// Stores the given pointer as is, with no null check, and marks it natively owned.
	/// </summary>
	protected internal unsafe Ckdu_overlay_params(miremex_overlay_params *_existing_kref) {
		_kref = _existing_kref;
		_natively_owned=true;
	}
	public unsafe int get_codestream_idx() {
		return
		Module1.ahf(_get_kref());
	}
	public unsafe int get_compositing_layer_idx() {
		return
		Module1.ahg(_get_kref());
	}
	public unsafe int get_max_painting_border() {
		return
		Module1.ahh(_get_kref());
	}
	public unsafe int get_num_aux_params() {
		return
		Module1.ahi(_get_kref());
	}
	public unsafe long get_aux_param(int param_idx) {
		return
		Module1.ahj(_get_kref(), param_idx);
	}
	public unsafe void restore_aux_params() {
		Module1.ahl(_get_kref());
	}
	/// <summary>
	/// Stride and radius are forwarded unchanged, with no range check here.
	/// </summary>
	public unsafe void configure_ring_points(int stride, int radius) {
		Module1.bbc(_get_kref(), stride, radius);
	}
};
}
