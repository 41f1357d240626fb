/*
 * Code-behind for the yes-or-no question page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public partial class PageQuestion : UserControl
    {
        public PageQuestion()
        {
            InitializeComponent();
        }
    }
}
