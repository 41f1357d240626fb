/*
 * Code-behind for the start page of a new installation; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageStartInstall : UserControl
    {
        public PageStartInstall()
        {
            InitializeComponent();
        }
    }
}
