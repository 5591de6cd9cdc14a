namespace TelmeLor.ERP
{
    /// <summary>
    /// The login window's data context; the window binds nothing of it yet.
    /// </summary>
    public class LoginViewModel
    {
    }
}
