/*
 * Code-behind for the download error page; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    /// <summary>
    /// Interaction logic for PageDownloadError.xaml
    /// </summary>
    public partial class PageDownloadError : UserControl
    {
        public PageDownloadError()
        {
            InitializeComponent();
        }
    }
}
