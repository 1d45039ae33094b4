/// <summary>
/// A dialog handler that adds nothing to UIBaseDialogHandler.
/// </summary>
public class ConfirmLoginDialog : UIBaseDialogHandler
{
}
