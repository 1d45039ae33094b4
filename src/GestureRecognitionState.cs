/// <summary>
/// Recognized is an alias of Ended (both 4), so FailAndRetry becomes 5.
/// </summary>
public enum GestureRecognitionState {
	Ready,
    Started,
    InProgress,
    Failed,
    Ended,
    Recognized = Ended,
    FailAndRetry
}
