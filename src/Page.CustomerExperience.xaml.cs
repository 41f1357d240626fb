/*
 * Code-behind for the customer-experience page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI {
	public partial class PageCustomerExperience : UserControl {
		public PageCustomerExperience() {
			InitializeComponent();
		}
	}
}
