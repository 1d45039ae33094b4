/// <summary>
/// Finger motion event phase.
/// </summary>
public enum FingerMotionPhase
{
    /// <summary>
    /// No finger motion event is pending or active for the finger.
    /// </summary>
    None,
 
    /// <summary>
    /// A finger motion is started for the finger.
    /// </summary>
    Started,
 
    /// <summary>
    /// A finger motion is updated for the finger.
    /// </summary>
    Updated,
 
    /// <summary>
    /// A finger motion is ended for the finger.
    /// </summary>
    Ended
}
