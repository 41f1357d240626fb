/*
 * Code-behind for the product cards page: loads the XAML layout and tells the view model which
 * card the pointer is over.
 */
namespace InstallerWPFUI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class PageChooseProductsCards : UserControl
    {
        public PageChooseProductsCards()
        {
            InitializeComponent();
        }

        private void card_MouseEnter(object sender, MouseEventArgs e)
        {
            ((ChooseProductsCardsViewModel)DataContext).HoveredProduct = (ProductItemView)((FrameworkElement)sender).DataContext;
        }

        private void card_MouseLeave(object sender, MouseEventArgs e)
        {
            ((ChooseProductsCardsViewModel)DataContext).HoveredProduct = null;
        }
    }
}
