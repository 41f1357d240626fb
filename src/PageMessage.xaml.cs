/*
 * Code-behind for the message page; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    /// <summary>
    /// Interaction logic for PageMessage.xaml
    /// </summary>
    public partial class PageMessage : UserControl
    {
        public PageMessage()
        {
            InitializeComponent();
        }
    }
}
