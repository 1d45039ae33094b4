namespace FH.MessageBox
{
    public enum DialogResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Retry
    }

    public enum MessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
        RetryCancel
    }
}
