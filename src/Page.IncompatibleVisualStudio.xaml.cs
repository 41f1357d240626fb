/*
 * Code-behind for the incompatible environment page; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace InstallerWPFUI {
	public partial class PageIncompatibleVisualStudio : UserControl {
		public PageIncompatibleVisualStudio() {
			InitializeComponent();
		}
	}
}
