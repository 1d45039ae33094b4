/// <summary>
/// Finger hover event phase.
/// </summary>
public enum FingerHoverPhase
{
    /// <summary>
    /// Hover event is not started.
    /// </summary>
    None,
 
    /// <summary>
    /// Hover event is started.
    /// </summary>
    Enter,
 
    /// <summary>
    /// Hover event is ended.
    /// </summary>
    Exit
}
