/*
 * Gives the main window the page control for a view model.
 */
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public interface IPagesProvider
    {
        UserControl GetPage(object viewModel);
    }
}
