/// <summary>
/// Drag-and-drop item that adds nothing to its UIDragDropItem base.
/// </summary>
public class UIGoldPackDragDropItem : UIDragDropItem
{
}
