/*
 * Turns raw product descriptions and advanced options into a chooser view model; subclasses supply
 * the view model, the display-name change and a hook that runs after building. GetViewModel orders
 * products by SortIndex and turns each into an item with its enabled, trial and installed state.
 * It links parents to children by name, then decides which items start checked from the install
 * mode and the unchecked-by-default list. Outside trial mode the advanced options are appended
 * after the products; the subclass hook runs last, once Products is complete.
 */
namespace InstallerWPFUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class ChooseProductsViewModelController
    {
        protected abstract ChooseProductsViewModel CreateViewModel();
        protected abstract string AdaptDisplayName(string displayName);

        protected virtual void OnViewModelCreated(List<DxProduct> sortedProducts, ChooseProductsViewModel viewModel)
        {
        }

        protected ChooseProductsViewModel GetViewModel(DxProduct[] dxProducts, List<AdvancedOptionProduct> advancedOptions, bool isInstalled, bool isCanModify, bool isTrial)
        {
            ChooseProductsViewModel viewModel = this.CreateViewModel();
            // Sort

            List<DxProduct> sortedProducts = dxProducts.ToList<DxProduct>();

            // Nonzero sort indexes ascend, and zero counts as no index and goes after all of them;
            // for example, 30, 0, 10 sorts to 10, 30, 0.
            sortedProducts.Sort((p1, p2) =>
            {
                if (p1.SortIndex == p2.SortIndex)
                {
                    return 0;
                }
                if (p1.SortIndex == 0 || p2.SortIndex == 0)
                {
                    return p1.SortIndex != 0 ? -1 : 1;
                }
                return p1.SortIndex.CompareTo(p2.SortIndex);
            });

            // Moves the zero-index products to the end again, keeping them in the order the sort
            // left them.
            List<DxProduct> sortedWithoutIndex = sortedProducts.FindAll(p => p.SortIndex == 0);
            sortedProducts.RemoveAll(p => p.SortIndex == 0);
            sortedProducts.AddRange(sortedWithoutIndex);

            // Sort

            bool isRegistered = dxProducts.Any(p => p.IsRegistered != null && (bool)p.IsRegistered);

            List<ItemEmpty> productItemsBase = sortedProducts.ConvertAll<ItemEmpty>(product =>
            {
                // An item is selectable only if it is neither phantom nor disabled, and, when
                // modifying is not allowed, only if it is not installed yet.
                bool isEnabled = product.IsPhantom == false && product.IsDisabled == false  && (isCanModify || (product.IsInstalled == null || product.IsInstalled == false));

                // A disabled item without its own message gets the shared already-installed hint;
                // any other item keeps whatever message its product carries.
                string disabledMessage = string.IsNullOrEmpty(product.DisabledMessage) && isEnabled == false ? InstallerUIEngine.Properties.Resources.pageChooserWebInstallAlreadyInstalledHint : product.DisabledMessage;

                ProductItemView productItem = new ProductItemView(product.Name, this.AdaptDisplayName(product.DisplayName))
                {
                    Description = product.Description,
                    Includes = product.Includes
                };

                // An item counts as trial in trial mode or when its own product is unregistered.
                // The trial badge shows only outside trial mode, for an unregistered product,
                // while some product is registered.
                productItem.IsTrial = isTrial || (product.IsRegistered == null || product.IsRegistered == false);
                productItem.IsShowTrial = isTrial == false && isRegistered && (product.IsRegistered == null || product.IsRegistered == false);

                productItem.SortIndex = product.SortIndex;
                productItem.IsEnabled = isEnabled;
                productItem.DisabledMessage = disabledMessage;
                // IsCanModify follows only IsDisabled, so phantom and installed items can still be
                // checked by the rules below.
                productItem.IsCanModify = product.IsDisabled == false;
                productItem.IsInstalled = product.IsInstalled != null && (bool)product.IsInstalled;

                productItem.ImageName = product.ImageName;



                return productItem;
            });

            // Create trial links
            foreach (ProductItemView productItem in productItemsBase)
            {
                // Child names are matched against the item list; a name with no matching item is
                // skipped.
                DxProduct dxProduct = sortedProducts.Find(p => p.Name == productItem.Name);

                if (dxProduct.Childs != null && dxProduct.Childs.Length > 0)
                {
                    foreach (string child in dxProduct.Childs)
                    {
                        ProductItemView childProductItem = productItemsBase.Find(p => ((ProductItemView)p).Name == child) as ProductItemView;
                        if (childProductItem != null)
                        {
                            productItem.Childs.Add(childProductItem);
                            childProductItem.Parents.Add(productItem);

                            DxProduct dxChildProduct = sortedProducts.Find(p => p.Name == childProductItem.Name);
                            // A phantom child counts as installed when its parent is installed, so
                            // the checking rules treat it like an installed product.
                            childProductItem.IsInstalled = childProductItem.IsInstalled || (dxChildProduct.IsPhantom && productItem.IsInstalled);
                        }
                    }
                }
            }
            // Create trial links

            // Separate installation products when install and remove installed products
            List<string> uncheckedByDefault = dxProducts.Where(dxp => dxp.UncheckedByDefault).Select(dxp => dxp.Name).ToList();
            // The combined flag is set when modifying is not allowed; it keeps installed products
            // checked next to the new ones picked for installation.
            SetCheckedProducts(productItemsBase, uncheckedByDefault, isTrial, isInstalled, !isCanModify);
            // Separate installation products when install and remove installed products

            viewModel.AdvancedOptions.AddRange(advancedOptions);

            if (!isTrial)
            {
                // Create advanced options
                this.CreateAdvancedOptions(advancedOptions, isInstalled, productItemsBase);

            }
            productItemsBase.ForEach(product => { viewModel.Products.Add(product); });

            // Runs once Products holds the products followed by any advanced options, so the
            // subclass sees the final item order.
            this.OnViewModelCreated(sortedProducts, viewModel);


            return viewModel;
        }

        /// <summary>
        /// Every product item is set to checked or unchecked here, so no earlier IsChecked value
        /// survives.
        /// </summary>
        private void SetCheckedProducts(List<ItemEmpty> productItemsBase, List<string> uncheckedByDefault, bool isTrial, bool isInstalled, bool isCombinedInstallation)
        {
            List<ProductItemView> allProducts = new List<ProductItemView>();
            foreach (ItemEmpty item in productItemsBase)
            {
                ProductItemView productItemView = item as ProductItemView;
                if (productItemView != null)
                {
                    allProducts.Add(productItemView);
                }
            }
            List<ProductItemView> checkedItems = this.GetCheckedProducts(allProducts, uncheckedByDefault, isTrial, isInstalled, isCombinedInstallation);
            allProducts.ForEach(p => { p.IsChecked = checkedItems.Contains(p); });
        }

        /// <summary>
        /// Get the products that must be checked
        /// </summary>
        private List<ProductItemView> GetCheckedProducts(List<ProductItemView> productItems, List<string> uncheckedByDefault, bool isTrial, bool isInstalled, bool isCombinedInstallation)
        {
            List<ProductItemView> checkedItems = new List<ProductItemView>();
            // With an existing installation, installed items are always checked. When modifying is
            // allowed, that is the whole selection.
            if (isInstalled)
            {
                // Check installed products in any case
                // checked products
                checkedItems = productItems.Where(p => p.IsInstalled).ToList();

                if (!isCombinedInstallation)
                {
                    return checkedItems;
                }

                // Check new products (installation)
                List<ProductItemView> checkedNewItems = productItems.Where(p => p.IsInstalled == false && p.IsCanModify == true && !uncheckedByDefault.Contains(p.Name)).ToList();

                // New items are added when some of them are off the unchecked-by-default list, or
                // when that list is empty. Only if every new modifiable item is on the list are
                // those items checked instead. E.g. new A and B with B listed gives A; with both
                // listed, both.
                if (checkedNewItems.Count > 0 || uncheckedByDefault.Count == 0)
                {
                    checkedItems.AddRange(checkedNewItems);
                    return checkedItems;
                }
                else
                {
                    List<ProductItemView> checkedUncheckedItems = productItems.Where(p => p.IsInstalled == false && p.IsCanModify == true && uncheckedByDefault.Contains(p.Name)).ToList();
                    checkedItems.AddRange(checkedUncheckedItems);
                    return checkedItems;
                }
            }
            else if (isTrial)
            {

                // In trial mode the selection is the modifiable items not on the
                // unchecked-by-default list. If none of those is enabled, every listed item is
                // checked as well, enabled or not.
                List<ProductItemView> checkedTrialItems = productItems.Where(p => p.IsCanModify == true && !uncheckedByDefault.Contains(p.Name)).ToList();
                if (uncheckedByDefault.Count > 0)
                {
                    if (!checkedTrialItems.Any(p => p.IsEnabled == true))
                    {
                        checkedTrialItems.AddRange(productItems.FindAll(p => uncheckedByDefault.Contains(p.Name)));
                    }
                }
                return checkedTrialItems;
            }
            else
            {
                // For a plain install: every modifiable item the user is registered for;
                // unregistered items start unchecked.
                return productItems.Where(p => p.IsCanModify == true && p.IsTrial == false).ToList();
            }
        }

        /// <summary>
        /// Create advanced options
        /// </summary>
        private void CreateAdvancedOptions(List<AdvancedOptionProduct> advancedOptions, bool isInstalled, List<ItemEmpty> productItems)
        {
            foreach (AdvancedOptionProduct advancedOption in advancedOptions)
            {
                // A tooltip view model is made only when tooltip text is present; otherwise the
                // tooltip is null.
                TextWithLinksViewModel tooltip = string.IsNullOrEmpty(advancedOption.Tooltip) ?
                    null : (new TextWithLinksViewModelController()).CreateViewModel(advancedOption.Tooltip, advancedOption.TooltipURL);
                AdvancedOptionItemView advancedOptionItem = new AdvancedOptionItemView(advancedOption.Name, advancedOption.DisplayName, tooltip);
                advancedOptionItem.IsChecked = advancedOption.IsDefaultChecked;
                // Save implicit advanced option value
                advancedOptionItem.IsInstalled = isInstalled && advancedOption.IsDefaultChecked;
                // Appended after the products into the same list that later fills Products.
                productItems.Add(advancedOptionItem);
            }
        }
    }
}
