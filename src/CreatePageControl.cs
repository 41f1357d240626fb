/*
 * Builds a new page control; PagesProvider calls it for each page it shows.
 */
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public delegate UserControl CreatePageControl();
}
