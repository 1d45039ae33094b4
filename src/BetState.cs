/// <summary>
/// Direction of a bet change: Decrease is 0 and Increase is 1.
/// </summary>
public enum BetState {
    Decrease, Increase
}
