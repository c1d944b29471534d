/// <summary>
/// Enum: 2 mode to select a random or next segment on Line.RenderLine
/// </summary>
public enum SegmentSelectionMode {
	/// <summary>
	/// The numbers are explicit because Unity saves the int value, not the name.
	/// </summary>
	RoundRobin = 0,
	Random = 1
}
