/// <summary>
/// Picks when gathered gesture points are dropped. NextFrame trades multi-stroke detection for a
/// fast reset, and EndOfTouchSequence waits until every finger has lifted.
/// </summary>
public enum GestureResetMode {
	/// <summary>
	/// Reset the gesture in the next LateUpdate. Keep multiple gesture
	/// points in order to detect more complex forms of gesture.
	/// </summary>
	Default,
	
	/// <summary>
	/// Reset the gesture in the next frame. As soon as a new touch input
	/// comes in it will discard all previously gathered gesture points.
	/// This may cause the touch input to be recognized as a simple tap.
	/// </summary>
	NextFrame,
	
	/// <summary>
	/// End the gesture only after there are no more active touches, that
	/// is no finger touch the screen. Use this mode when you need to detect
	/// Up-Left-Down-like gestures.
	/// </summary>
	EndOfTouchSequence
}
