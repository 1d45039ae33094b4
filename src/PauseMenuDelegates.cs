/// <summary>
/// Unity calls OnApplicationPause twice when the app is suspended
/// This delegate will be called twice too
/// </summary>
public delegate void PauseMenuDelegate();
/// <summary>
/// Signature with no arguments, used for level-load notifications.
/// </summary>
public delegate void LoadingLevelDelegate();
