/*
 * Shows a product's tooltip popup while the pointer is over its entry or over the popup. Leaving
 * either starts a 500 ms close timer, and entering stops it, so the pointer can cross onto the
 * tooltip.
 */
using System;
using System.Windows;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace InstallerWPFUI {
	public partial class PageChooseProductsList : UserControl {
		System.Timers.Timer closePopupTimer = new System.Timers.Timer();

		public PageChooseProductsList() {
			InitializeComponent();
			closePopupTimer.Interval = 500;
			closePopupTimer.Elapsed += ClosePopupTimer_Elapsed;
		}

		/// <summary>
		/// Elapsed runs off the UI thread, so the popup is closed through the Dispatcher.
		/// </summary>
		void ClosePopupTimer_Elapsed(object sender, ElapsedEventArgs e) {
			this.Dispatcher.Invoke(new Action(() => {
				closePopupTimer.Stop();
				tooltip.IsOpen = false;
			}));
		}

		private void bttnTarget_MouseLeave(object sender, MouseEventArgs e) {
			closePopupTimer.Start();
		}

		private void bttnTarget_MouseEnter(object sender, MouseEventArgs e) {
			var item = ((ItemPositioned)((FrameworkElement)sender).DataContext).Item;
			tooltip.DataContext = ((ProductItemViewBase)item).Tooltip;
			closePopupTimer.Stop();
			tooltip.IsOpen = true;
		}

		private void toolTip_MouseEnter(object sender, MouseEventArgs e) {
			closePopupTimer.Stop();
		}
	}
}
