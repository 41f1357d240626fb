/*
 * Code-behind for the active processes page; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    /// <summary>
    /// Interaction logic for PageActiveProcesses.xaml
    /// </summary>
    public partial class PageActiveProcesses : UserControl
    {
        public PageActiveProcesses()
        {
            InitializeComponent();
        }
    }
}
