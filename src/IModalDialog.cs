/// <summary>
/// A dialog the back key can close while it is open.
/// </summary>
public interface IModalDialog
{
    bool IsOpen();
    void Close();
}
