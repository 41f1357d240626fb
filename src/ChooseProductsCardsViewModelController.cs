/*
 * Builds the product cards view model. Display names stay as they are, since cards show multi-line
 * names. Hovering a card shows the product popup and leaving it hides the popup.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace InstallerWPFUI
{
    /// <summary>
    /// Adapts the product chooser controller to cards. The card view model type is swapped in, and
    /// once the base has built it, a handler on its change notices turns each HoveredProduct change
    /// into a popup call using the card's display name, description and includes.
    /// </summary>
    public class ChooseProductsCardsViewModelController : ChooseProductsViewModelController
    {
        IPopupProcessor popupProcessor;

        public ChooseProductsCardsViewModelController(IPopupProcessor popupProcessor)
        {
            this.popupProcessor = popupProcessor;
        }

        protected override ChooseProductsViewModel CreateViewModel()
        {
            return new ChooseProductsCardsViewModel();
        }

        protected override string AdaptDisplayName(string displayName)
        {
            return displayName;
        }

        /// <summary>
        /// Declared with new rather than override, so a caller holding the base controller type
        /// runs the base method and gets no popup handler.
        /// </summary>
        public new ChooseProductsCardsViewModel GetViewModel(DxProduct[] dxProducts, List<AdvancedOptionProduct> advancedOptions, bool isInstalled, bool isCanModify, bool isTrial)
        {
            // Throws InvalidCastException if the base returns anything but a
            // ChooseProductsCardsViewModel.
            ChooseProductsCardsViewModel viewModel = (ChooseProductsCardsViewModel)base.GetViewModel(dxProducts, advancedOptions, isInstalled, isCanModify, isTrial);
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != "HoveredProduct")
                    return;
                ProductItemView item = viewModel.HoveredProduct;
                if (item != null)
                    popupProcessor.PopupStartShow(item.DisplayName, item.Description, item.Includes);
                else
                    popupProcessor.PopupStopShow();
            };
            return viewModel;
        }
    }
}
