/*
 * Code-behind for the destination folder and license page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageDestination : UserControl
    {
        public PageDestination()
        {
            InitializeComponent();
        }
    }
}
