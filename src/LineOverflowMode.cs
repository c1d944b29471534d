/// <summary>
/// Enum: 3 mode to manage current line scale
/// </summary>
public enum LineOverflowMode {
	/// <summary>
	/// Unity stores enums as their int value, so these numbers must stay fixed.
	/// </summary>
	Round = 0,
	Shrink = 1,
	Extend = 2
}
