/*
 * The product chooser shown as cards: also keeps the card under the pointer (null when none).
 */
namespace InstallerWPFUI
{
    public class ChooseProductsCardsViewModel : ChooseProductsViewModel
    {
        ProductItemView hoveredProduct;

        public ProductItemView HoveredProduct
        {
            get { return hoveredProduct; }
            set
            {
                hoveredProduct = value;
                OnPropertyChanged("HoveredProduct");
            }
        }
    }
}
