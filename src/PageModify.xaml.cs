/*
 * Code-behind for the page that changes an existing installation; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageModify : UserControl
    {
        public PageModify()
        {
            InitializeComponent();
        }
    }
}
