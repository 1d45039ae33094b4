/// <summary>
/// Action when GUIPanel is hide.
/// </summary>
public enum GUIPanelHideAction {
 /// <summary>
 /// GUIPanel is disable.
 /// </summary>
 Disable,
 /// <summary>
 /// GUIPanel is destroy.
 /// </summary>
 Destroy
}
