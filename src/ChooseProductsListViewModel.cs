/*
 * The product chooser shown as a list: the items with their grid cells, spacers included.
 */
using System.Collections.Generic;

namespace InstallerWPFUI
{
    public class ChooseProductsListViewModel : ChooseProductsViewModel
    {
        public ChooseProductsListViewModel()
        {
            ProductsPositioned = new List<ItemPositioned>();
        }

        public List<ItemPositioned> ProductsPositioned { get; private set; }
    }
}
