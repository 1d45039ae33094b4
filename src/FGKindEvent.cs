/// <summary>
/// An event-kind enum with a single member, NONE, valued 0.
/// </summary>
public enum FGKindEvent {
	NONE
}
