/*
 * Code-behind for the product cards page; it only loads the XAML layout.
 */
namespace InstallerWPFUI
{
    using System.Windows.Controls;

    public partial class PageChooseProductsCards : UserControl
    {
        public PageChooseProductsCards()
        {
            InitializeComponent();
        }
    }
}
