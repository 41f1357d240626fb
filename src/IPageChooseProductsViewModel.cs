/*
 * Read-only license-group flags, plus a setter for the shown product list.
 */
namespace InstallerWPFUI {
	public interface IPageChooseProductsViewModel {
		bool HasRegistered { get; }
		bool HasTrial { get; }
		bool HasTrialAndRegistered { get; }

		void SetProducts(ProductItemView[] productItems);
		event ProductsSetAcceptedEventHandler OnProductsSetAccepted;
	}
}
