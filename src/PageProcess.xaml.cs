/*
 * Code-behind for the progress page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageProcess : UserControl
    {
        public PageProcess()
        {
            InitializeComponent();
        }
    }
}
