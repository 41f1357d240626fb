/*
 * Code-behind for the final summary page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageComplete : UserControl
    {
        public PageComplete()
        {
            InitializeComponent();
        }
    }
}
