/*
 * Holds the product list for the choose-products page and keeps its two batch checkboxes, one per
 * license group, in step with the single checkboxes. Every item change in the bound list goes
 * through ProductCheckedChanged, which passes a parent's state to its children, recomputes the
 * batch flags and raises change notifications. The batch setters work the other way, checking or
 * clearing a whole group. A shared inUpdateProducts flag keeps these two paths from re-entering
 * each other while one is writing IsChecked values. The result leaves through GetProductsSet, on
 * every change via OnProductSetChanged and on Next via OnProductsSetAccepted.
 */
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.Generic;

namespace InstallerWPFUI {
	public delegate void ProductsSetAcceptedEventHandler(object sender, ProductsSet productsSet);

	/// <summary>
	/// Result of the page: names of checked products and of advanced options to apply; both lists
	/// are stored as passed, not copied.
	/// </summary>
	public class ProductsSet {
		private List<string> products;
		private List<string> advancedOptions;

		public ProductsSet(List<string> products, List<string> advancedOptions) {
			this.products = products;
			this.advancedOptions = advancedOptions;
		}
		public List<string> Products { get { return products; } }
		public List<string> AdvancedOptions { get { return advancedOptions; } }
	};

	public abstract class ChooseProductsViewModel : ObservableObject, IPageChooseProductsViewModel {
		/// <summary>
		/// Set while one update path is writing IsChecked values, so list notifications raised
		/// meanwhile return early instead of recursing.
		/// </summary>
		bool inUpdateProducts;
		public BindingList<ItemEmpty> Products { get; private set; }
		public List<AdvancedOptionProduct> AdvancedOptions { get; private set; }

		public event ProductsSetAcceptedEventHandler OnProductsSetAccepted;
		public event ProductsSetAcceptedEventHandler OnProductSetChanged;

		/// <summary>
		/// Backing fields for the batch checkboxes, recomputed in ProductCheckedChanged and written
		/// directly by the batch setters.
		/// </summary>
		bool isCheckedRegistered, isCheckedTrial;

		const string checkAllRegisteredText = "Licensed Products";
		const string checkAllTrialText = "30-Day-Trial (evaluation)";

		/// <summary>
		/// A new command is built on every read; its CanExecute is CanContinue.
		/// </summary>
		public RelayCommand NextCommand {
			get { return new RelayCommand(NextCommandExecute, CanContinue); }
		}
		void NextCommandExecute(object arg) {
			if(OnProductsSetAccepted != null)
				OnProductsSetAccepted(this, GetProductsSet());
		}
		/// <summary>
		/// Product names come only from checked ProductItemView entries, in list order.
		/// </summary>
		public ProductsSet GetProductsSet() {
			var checkedItems = Products.ToList().FindAll(p => {
				var item = p as ProductItemView;
				return item != null && item.IsChecked;
			});
			var products = checkedItems.ConvertAll(p => ((ProductItemView)p).Name);
			var advancedOptions = new List<string>();
			foreach(var info in AdvancedOptions) {
				var product = FindAdvancedOptionProduct(info.Name);
				// An option shown in the list follows its checkbox; an option with no list entry
				// falls back to its default.
				if((product != null && product.IsChecked) || (product == null && info.IsDefaultChecked))
					advancedOptions.Add(info.Name);
			}
			return new ProductsSet(products, advancedOptions);
		}

		/// <summary>
		/// False when nothing is installed; otherwise true only if no entry would change state,
		/// counting disabled unchecked entries as unchanged and ignoring entries that are not
		/// ProductItemViewBase.
		/// </summary>
		public bool IsOnlyInstalledChecked {
			get {
				bool isAnyInstalled = Products.Any(p => {
					var item = p as ProductItemView;
					return item != null && item.IsInstalled;
				});
				if(!isAnyInstalled)
					return false;
				return Products.All(p => {
					var item = p as ProductItemViewBase;
					if(item == null)
						return true;
					return item.IsChecked == item.IsInstalled || (!item.IsEnabled && !item.IsChecked);
				});
			}
		}

		public bool IsCanContinue { get { return IsAnyChecked; } }

		public bool CanContinue(object arg) {
			return IsCanContinue;
		}

		public ChooseProductsViewModel() {
			AdvancedOptions = new List<AdvancedOptionProduct>();
			Products = new BindingList<ItemEmpty>();
			// Only ItemChanged passes the changed item; adds, removes and resets pass null, which
			// skips child propagation but still recomputes the batch flags.
			Products.ListChanged += (s, e) => {
				var item = e.ListChangedType == ListChangedType.ItemChanged ? Products[e.NewIndex] : null;
				ProductCheckedChanged(item);
			};
		}
		bool BeginUpdateProducts() {
			if(inUpdateProducts)
				return false;
			inUpdateProducts = true;
			return true;
		}
		void EndUpdateProducts() {
			inUpdateProducts = false;
		}
		/// <summary>
		/// Recomputes batch state after any list change and reports the new selection.
		/// </summary>
		void ProductCheckedChanged(ItemEmpty item) {
			if(!BeginUpdateProducts())
				return;
			inUpdateProducts = true;
			// A flag starts true only if its group has a modifiable item, and any unchecked
			// modifiable item of that group clears it. For example, two modifiable licensed items
			// with one unchecked gives IsCheckedRegistered false.
			bool isCheckedTrialNew = HasTrial;
			bool isCheckedRegisteredNew = HasRegistered;
			var productItem = item as ProductItemView;
			if(productItem != null && productItem.Childs.Count > 0) {
				foreach(var child in productItem.Childs) {
					// A checked parent checks every child; unchecking one keeps a child checked
					// only if it was already checked and another parent is still checked.
					child.IsChecked = productItem.IsChecked || (child.Parents.Any(p => p.IsChecked) && child.IsChecked);
				}
			}
			foreach(var it in Products) {
				var pt = it as ProductItemView;
				if(pt != null && !pt.IsChecked && pt.IsCanModify) {
					if(pt.IsTrial)
						isCheckedTrialNew = false;
					else
						isCheckedRegisteredNew = false;
				}
			}
			isCheckedRegistered = isCheckedRegisteredNew;
			OnPropertyChanged("IsCheckedRegistered");
			isCheckedTrial = isCheckedTrialNew;
			OnPropertyChanged("IsCheckedTrial");
			OnPropertyChanged("IsAnyChecked");
			OnPropertyChanged("IsCanContinue");
			OnPropertyChanged("IsOnlyInstalledChecked");
			OnPropertyChanged("CheckAllRegisteredText");
			OnPropertyChanged("CheckAllTrialText");
			EndUpdateProducts();
			// Raised after the guard is released, so handlers may change products again.
			if(OnProductSetChanged != null)
				OnProductSetChanged(this, GetProductsSet());
		}
		/// <summary>
		/// Disabled entries do not count, even when checked.
		/// </summary>
		public bool IsAnyChecked {
			get {
				return Products.ToList().Any(p => {
					var item = p as ProductItemView;
					return item != null && item.IsChecked && item.IsEnabled;
				});
			}
		}
		/// <summary>
		/// Matches by name among AdvancedOptionItemView entries; returns null when none matches.
		/// </summary>
		public ProductItemViewBase FindAdvancedOptionProduct(string name) {
			return Products.Where(p => p is AdvancedOptionItemView).Where(p => ((AdvancedOptionItemView)p).Name == name).FirstOrDefault() as AdvancedOptionItemView;
		}
		public void SetProducts(ProductItemView[] productItems) {
			Products.Clear();
			foreach(var productItem in productItems)
				Products.Add(productItem);
		}
		public bool IsCheckedRegistered {
			get { return isCheckedRegistered; }
			set {
				isCheckedRegistered = value;
				// If the guard is already held, only the flag and notifications change and no item
				// is touched.
				if(BeginUpdateProducts()) {
					foreach(var productItem in Products.Where(p => p is ProductItemView).Select(p => p as ProductItemView)) {
						if(!productItem.IsCanModify)
							continue;
						if(IsCheckedRegistered) {
							// Checking picks licensed items, plus trial items that have a licensed
							// parent.
							if(!productItem.IsTrial || productItem.Parents.Any(p => !p.IsTrial))
								productItem.IsChecked = true;
						}
						if(!IsCheckedRegistered) {
							// Clearing leaves parentless trial items and items with at least one
							// checked trial parent; everything else modifiable is unchecked.
							if(productItem.IsTrial && productItem.Parents.Count == 0 || productItem.Parents.Count > 0 && !productItem.Parents.All(p => !p.IsTrial || !p.IsChecked))
								continue;
							productItem.IsChecked = false;
						}
					}
					EndUpdateProducts();
					ProductCheckedChanged(null);
				}
				OnPropertyChanged("IsCheckedRegistered");
				OnPropertyChanged("IsAnyChecked");
				OnPropertyChanged("IsCanContinue");
			}
		}
		public bool IsCheckedTrial {
			get { return isCheckedTrial; }
			set {
				isCheckedTrial = value;
				if(BeginUpdateProducts()) {
					foreach(var productItem in Products.Where(p => p is ProductItemView).Select(p => p as ProductItemView)) {
						if(!productItem.IsCanModify)
							continue;
						if(IsCheckedTrial) {
							// Checking picks trial items, plus licensed items that have a trial
							// parent.
							if(productItem.IsTrial || productItem.Parents.Any(p => p.IsTrial))
								productItem.IsChecked = true;
						}
						if(!IsCheckedTrial) {
							// Clearing leaves parentless licensed items and items with at least
							// one checked licensed parent; everything else modifiable is
							// unchecked.
							if(!productItem.IsTrial && productItem.Parents.Count == 0 || productItem.Parents.Count > 0 && !productItem.Parents.All(p => p.IsTrial || !p.IsChecked))
								continue;
							productItem.IsChecked = false;
						}
					}
					EndUpdateProducts();
					ProductCheckedChanged(null);
				}
				OnPropertyChanged("IsCheckedTrial");
				OnPropertyChanged("IsAnyChecked");
				OnPropertyChanged("IsCanContinue");
			}
		}
		public bool HasRegistered { get { return HasProducts(false); } }
		public bool HasTrialAndRegistered { get { return HasRegistered && HasTrial; } }
		public virtual string CheckAllRegisteredText { get { return checkAllRegisteredText; } }
		public virtual string CheckAllTrialText { get { return checkAllTrialText; } }

		/// <summary>
		/// Only modifiable items count, so a group of locked items reports no products.
		/// </summary>
		bool HasProducts(bool isTrial) {
			return Products.Any(p => {
				var pv = p as ProductItemView;
				return pv != null && pv.IsTrial == isTrial && pv.IsCanModify;
			});
		}
		public bool HasTrial { get { return HasProducts(true); } }
	}
}
