/*
 * Builds the product list view model for a two-column list. Suites that have children are dropped,
 * display names are flattened to one line, and the shared base builds the items. Products are then
 * grouped by the tens of their SortIndex, and every item, including the advanced options that
 * follow the products, gets a slot. Groups are separated by blank spacer items, and a group that
 * won't fit in the slots left in the current column starts a new column.
 */
namespace InstallerWPFUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ChooseProductsListViewModelController : ChooseProductsViewModelController
    {
        protected override ChooseProductsViewModel CreateViewModel()
        {
            return new ChooseProductsListViewModel();
        }

        protected override string AdaptDisplayName(string displayName)
        {
            // Multi-line names become single-line, so each list entry keeps to one row.
            return displayName.Replace(Environment.NewLine, " ");
        }

        public ChooseProductsListViewModel GetViewModel(DxProduct[] dxProducts, List<AdvancedOptionProduct> advancedOptions, bool isInstalled, bool isCanModify)
        {
            List<DxProduct> products = dxProducts.ToList<DxProduct>();
            // Suites with children are removed before building, so only their individual products
            // appear in the list.
            products.RemoveAll(p => p.IsSuite && p.Childs != null && p.Childs.Length > 0);
            return base.GetViewModel(products.ToArray(), advancedOptions, isInstalled, isCanModify, false) as ChooseProductsListViewModel;
        }

        protected override void OnViewModelCreated(List<DxProduct> sortedProducts, ChooseProductsViewModel viewModel)
        {
            base.OnViewModelCreated(sortedProducts, viewModel);
            ProcessPositions(sortedProducts, viewModel as ChooseProductsListViewModel);
        }

        protected void ProcessPositions(List<DxProduct> sortedProducts, ChooseProductsListViewModel viewModel)
        {
            List<int> groupIndexes = GetGroupIndexes(sortedProducts);
            groupIndexes.Add(sortedProducts.Count);

            int columnsCount = 2;

            int maxRowInColumn = 11;
            // Uses integer division. 22 / count is below 2 only when there are 12 or more items,
            // which keeps 11 slots per column; with 11 or fewer items the limit drops to 11 * 3 /
            // 4 = 8.
            maxRowInColumn = maxRowInColumn * columnsCount / viewModel.Products.Count < 2 ? maxRowInColumn : maxRowInColumn * 3 / 4;

            int row = 0;
            int column = 0;
            int index = 0;

            List<ItemPositioned> emptyItems = new List<ItemPositioned>();

            // Slots fill downward: the counter named column is stored as RowIndex and row as
            // ColumnIndex. For example, five products with group starts [0, 1, 4, 5] and 8 slots
            // get items at slots 0, 2, 3, 4 and 6, with spacers at 1 and 5.
            foreach (ItemEmpty pItem in viewModel.Products)
            {
                if (column > maxRowInColumn - 1)
                {
                    column = 0;
                    row++;
                }

                if (index > 0 && groupIndexes.Contains(index))
                {
                    int groupIndex = groupIndexes.IndexOf(index);
                    // Size of the group that starts here. The final entry, sortedProducts.Count,
                    // marks where the advanced options begin; it has no next entry, so its count
                    // is 0.
                    int nextGroupCount = groupIndexes.Count > groupIndex + 1 ? groupIndexes[groupIndex + 1] - index : 0;
                    if (maxRowInColumn - column < nextGroupCount + 1)
                    {
                        column = 0;
                        row++;
                    }
                    // A spacer is placed only mid-column; if fewer than two slots are left, the
                    // group moves to the next column instead.
                    if (column > 0)
                    {
                        if (column > maxRowInColumn - 2)
                        {
                            column = 0;
                            row++;
                        }
                        else
                        {
                            ItemEmpty emptyItem = new ItemEmpty();
                            ItemPosition emptypos = new ItemPosition() { RowIndex = column, ColumnIndex = row };
                            emptyItems.Add(new ItemPositioned(emptyItem, emptypos));
                            column++;
                        }
                    }
                }
                ItemPosition pos = new ItemPosition() { RowIndex = column, ColumnIndex = row };
                ItemPositioned itemPositioned = new ItemPositioned(pItem, pos);
                viewModel.ProductsPositioned.Add(itemPositioned);
                index++;
                column++;
            }

            // Spacers go after all real items in the list, each keeping the position recorded when
            // it was made.
            emptyItems.ForEach(s => { viewModel.ProductsPositioned.Add(s); });
        }

        /// <summary>
        /// Returns the indexes where a new product group starts. For example, SortIndex values 11,
        /// 21, 22, 23, 31 give [0, 1, 4]: 0 always, 1 where the run of 2x values begins, and 4 for
        /// the products after that run, added once they reach the last one.
        /// </summary>
        private List<int> GetGroupIndexes(List<DxProduct> sortedProducts)
        {
            List<int> groupIndexes = new List<int>();
            int index = 0;
            int lastSortIndex = 0;
            int firstIndex = 0;
            bool isGroup = false;
            foreach (DxProduct product in sortedProducts)
            {
                if (index == 0)
                {
                    groupIndexes.Add(index);
                }
                else
                {
                    if (IsGroupEquals(product.SortIndex, sortedProducts[index - 1].SortIndex))
                    {
                        if (!IsGroupEquals(lastSortIndex, product.SortIndex))
                        {
                            isGroup = true;
                            if (firstIndex != 0 && firstIndex != index - 1)
                            {
                                groupIndexes.Add(firstIndex);
                            }
                            firstIndex = 0;
                            lastSortIndex = product.SortIndex;
                            groupIndexes.Add(index - 1);
                        }
                    }
                    if (isGroup && (!IsGroupEquals(product.SortIndex, sortedProducts[index - 1].SortIndex)))
                    {
                        isGroup = false;
                        firstIndex = index;
                    }
                    if (firstIndex != 0 && index == sortedProducts.Count - 1)
                    {
                        groupIndexes.Add(firstIndex);
                    }
                }
                index++;
            }
            return groupIndexes;
        }

        /// <summary>
        /// Two sort indexes share a group when they are equal after integer division by 10, e.g. 21
        /// and 29 but not 19 and 21.
        /// </summary>
        private bool IsGroupEquals(int index1, int index2)
        {
            return index1 / 10 == index2 / 10;
        }
    }
}
