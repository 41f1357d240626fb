/*
 * The login page. It is also the password provider: the password lives only in its password
 * box, read and written through GetPassword and SetPassword.
 */
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageLogin : UserControl, IPasswordProvider
    {
        public PageLogin()
        {
            InitializeComponent();
        }

        public string GetPassword()
        {
            return passwordBox.Password;
        }

        public void SetPassword(string password)
        {
            passwordBox.Password = password;
        }
    }
}
