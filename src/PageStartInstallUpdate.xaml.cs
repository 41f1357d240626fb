/*
 * Code-behind for the start page of an update; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageStartInstallUpdate : UserControl
    {
        public PageStartInstallUpdate()
        {
            InitializeComponent();
        }
    }
}
