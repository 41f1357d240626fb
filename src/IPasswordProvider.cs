/*
 * Reads and writes the password, which lives only in the login page's password box.
 */
namespace InstallerWPFUI
{
    public interface IPasswordProvider
    {
        string GetPassword();
        void SetPassword(string password);
    }
}
