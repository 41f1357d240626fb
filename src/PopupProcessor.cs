/*
 * Shows a hover pop-up near the mouse pointer that describes a product and, when given, the items
 * a suite includes. PopupStartShow fetches or builds a cached Grid for the title. It measures the
 * grid's height once in a hidden canvas, then asks the 500 ms delay timer to open the popup;
 * PopupStopShow uses the same timer to close it. While the popup is open, a 20 ms render timer
 * does three things: it fades out older children of popupContent, fades in the last child (always
 * the content being shown), and eases the border height and popup position. All state is touched
 * on the popup's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Threading;

namespace InstallerWPFUI
{
	public class PopupProcessor : IPopupProcessor
	{
		private Popup popup;
		private Canvas canvasMetering;
		private TextBlock textInfo;
		private IWindowWithMousePosition owner;
		private bool isDisabled;
		private SetterBaseCollection titleStyleSetters;
		/// <summary>
		/// Keyed by title only, so a later call with the same title but a different description or
		/// includes gets the first grid back.
		/// </summary>
		private Dictionary<string, Grid> popupContents = new Dictionary<string, Grid>();
		private Grid popupContent;
		private Stopwatch changeContentStopwatch = new Stopwatch();
        /// <summary>
        /// Border height for each content grid (measured height plus heightIndent), so each grid is
        /// measured only once.
        /// </summary>
        private Dictionary<Panel, double> contentAndHeight = new Dictionary<Panel, double>();
		/// <summary>
		/// Border height reached when the fade completes.
		/// </summary>
		private double targetHeight;
		/// <summary>
		/// Height still to change per unit of fade progress, so that height = targetHeight -
		/// heightStep * (1 - currentOp).
		/// </summary>
		private double heightStep;

        /// <summary>
        /// Opacity changes by elapsed / 300 / 1.3 per tick, so a full fade from 0 to 1 takes about
        /// 390 ms.
        /// </summary>
        private const int contentChangeTime = 300;
		private const int contentChangeStep = 20;
		private const double heightIndent = 66;

		private DispatcherTimer popupTimer;
		private Point startPosition;
		private const int popupInterval = 500;

		/// <summary>
		/// Tells the delay timer what to do when it fires: open the popup when true, close it when
		/// false.
		/// </summary>
		private bool onStartShow = true;
		/// <summary>
		/// Fade-in progress of the newest content. It can start negative so the newcomer stays
		/// invisible while the old content fades out first.
		/// </summary>
		private double currentOp;
		private const double minOp = -0.3;

		private DispatcherTimer contentTimer;
		/// <summary>
		/// Device transform of the owner's monitor, captured when the popup opens, used to scale
		/// the 15-unit pointer indent.
		/// </summary>
		private Matrix currentMonitor = Matrix.Identity;

		/// <summary>
		/// When isDisabled is true no popup or timers are created, and every public method returns
		/// early because popup stays null.
		/// </summary>
		public PopupProcessor(IWindowWithMousePosition owner, bool isDisabled, Style titleStyle)
		{
			this.owner = owner;
			this.isDisabled = isDisabled;
			this.titleStyleSetters = titleStyle.Setters;
			if (isDisabled)
				return;

			StartPopup();
		}

		private void StartPopup()
		{
			popup = CreatePopup(out popupContent, out canvasMetering);
			popupTimer = new DispatcherTimer();
			popupTimer.Interval = TimeSpan.FromMilliseconds(popupInterval);
			popupTimer.Tick += new EventHandler(popupTimer_Elapsed);

			// Render priority keeps the fade and move steps in step with screen updates.
			contentTimer = new DispatcherTimer(DispatcherPriority.Render);
			contentTimer.Interval = TimeSpan.FromMilliseconds(contentChangeStep);
			contentTimer.Tick += new EventHandler(contentTimer_Elapsed);
		}

		private Grid GetPopupContent(string title, string description, string[] includes)
		{
			if (popupContents.ContainsKey(title))
				return popupContents[title];

			Grid grid = new Grid() { Width = 500 };
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			grid.Margin = new Thickness(30);

			TextBlock tbHeader = new TextBlock() { Text = title, TextWrapping = TextWrapping.Wrap };
			// Setter values are copied as local values, so the foreground set right after
			// overrides any foreground in the style.
			foreach (Setter setter in titleStyleSetters)
			{
				tbHeader.SetValue(setter.Property, setter.Value);
			}
			tbHeader.Foreground = Helpers.MainHelper.GetBrush("#828282");

			TextBlock tbDescription = new TextBlock() { Text = description, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) };

			StackPanel sp = new StackPanel();
			TextBlock tb = new TextBlock() { Foreground = Helpers.MainHelper.GetBrush("#828282"), Margin = new Thickness(0, 6, 0, 0) };
			tb.Text = "SUITE INCLUDES";
			sp.Children.Add(tb);

			grid.Children.Add(tbHeader);
			grid.Children.Add(tbDescription);
			Grid.SetRow(tbDescription, 1);

			// The includes block is added to the grid only when there is at least one item.
			if (includes == null || includes.Length == 0)
			{
				tb.Visibility = Visibility.Hidden;
			}
			else
			{
				StackPanel spProducts = new StackPanel();
				spProducts.Orientation= Orientation.Horizontal;
				StackPanel spLeftColumn = new StackPanel();
				spLeftColumn.Margin = new Thickness(0, 0, 16, 0);
				StackPanel spRightColumn = new StackPanel();
				spRightColumn.Margin = new Thickness(16, 0, 0, 0);

				tb.Visibility = Visibility.Visible;
					
				// Splits items into two columns, with indices up to centerIndex on the left: 5
				// items give centerIndex 2, left 0,1,2 and right 3,4; 4 items give left 0,1,2 and
				// right 3.
				int centerIndex = includes.Length / 2;
				for (int i = 0; i < includes.Length; i++)
				{
					StackPanel spColumn = (i <= centerIndex) ? spLeftColumn : spRightColumn;
					TextBlock tbProduct = new TextBlock(new Run(includes[i]));
					spColumn.Children.Add(tbProduct);
				}

				spProducts.Children.Add(spLeftColumn);
				spProducts.Children.Add(spRightColumn);
				sp.Children.Add(spProducts);
				grid.Children.Add(sp);
				Grid.SetRow(sp, 2);
			}

			popupContents[title] = grid;
			return popupContents[title];
		}

		/// <summary>
		/// Builds Border &gt; Grid, with the metering canvas, the content grid and textInfo stacked
		/// in the same cell.
		/// </summary>
		private Popup CreatePopup(out Grid popupContent, out Canvas canvasMetering)
		{
			Popup popup = new Popup()
			{
				AllowsTransparency = true,
				Placement = PlacementMode.Mouse,
				SnapsToDevicePixels = true,
			};

			Border border = new Border();
			border.BorderThickness = new Thickness(1);
			border.BorderBrush = Helpers.MainHelper.GetBrush("#828282");
			border.Background = Brushes.White;
			popup.Child = border;

			Grid contentPanel = new Grid();
			canvasMetering = new Canvas();
			// Hidden rather than collapsed, so the canvas still lays out its child, giving it an
			// ActualHeight and raising Loaded, without drawing it.
			canvasMetering.Visibility = Visibility.Hidden;
			contentPanel.Children.Add(canvasMetering);

			popupContent = new Grid();
			contentPanel.Children.Add(popupContent);
			border.Child = contentPanel;
			textInfo = new TextBlock();
			contentPanel.Children.Add(textInfo);
			
			popup.Closed += new EventHandler(popup_Closed);
			return popup;
		}

		/// <summary>
		/// Closing drops all content, so the next show takes the first-content branch of
		/// ShowNewContent with no fade.
		/// </summary>
		void popup_Closed(object sender, EventArgs e)
		{
			contentTimer.Stop();
			popupContent.Children.Clear();
		}

		/// <summary>
		/// Ends a cross-fade: only the last child (the new content) stays, fully opaque, at the
		/// final height.
		/// </summary>
		void FinishChangeContent()
		{
			while (popupContent.Children.Count > 1)
				popupContent.Children.RemoveAt(0);

			popupContent.Children[0].Opacity = 1;
			((Border) popup.Child).Height = targetHeight;
		}

		private void contentTimer_Elapsed(object sender, EventArgs e)
		{
			try
			{
				if (popupContent.Children.Count == 0)
					return;

				// Restarting each tick makes elapsed the time since the previous tick, so the fade
				// speed follows real time rather than timer jitter.
				double elapsed = changeContentStopwatch.Elapsed.TotalMilliseconds;
		
				changeContentStopwatch.Reset();
				changeContentStopwatch.Start();

				// Walks backward from the second-to-last child, so RemoveAt never shifts a child
				// not yet visited; the last child is the one fading in.
				for (int i = popupContent.Children.Count - 2; i >= 0; i--)
				{
					// For example, elapsed 20 lowers opacity by 20 / 300 / 1.3 ≈ 0.051; a child is
					// removed once it reaches 0.
					double op = popupContent.Children[i].Opacity - elapsed / contentChangeTime / 1.3;
					if (op <= 0)
						popupContent.Children.RemoveAt(i);
					else
						popupContent.Children[i].Opacity = op;
				}

				currentOp += elapsed / contentChangeTime / 1.3;
				if (currentOp >= 1)
				{
					FinishChangeContent();
				}
				else
				{
					// While currentOp is negative the new content stays at opacity 0, but the
					// height already moves. At the starting currentOp the formula gives back the
					// starting height.
					if (currentOp > 0)
						popupContent.Children[popupContent.Children.Count - 1].Opacity = currentOp;
					((Border)popup.Child).Height = targetHeight - heightStep * (1 - currentOp);
				}

				// Target offset is the pointer's movement since opening plus a 15-unit indent in
				// device pixels.
				Point p = owner.MousePosition;
				Point indent = ConvertToDevice(new Point(15, 15), currentMonitor);

				double targetHO = p.X - startPosition.X + indent.X;
				double targetVO = p.Y - startPosition.Y + indent.Y;

				double dx = targetHO - popup.HorizontalOffset;
				double dy = targetVO - popup.VerticalOffset;

				double len = Math.Sqrt(dx * dx + dy * dy);
				double dlen;

				// Caps the step per tick: len 100 gives 20, len 400 gives 50 capped to 40, and a
				// distance of 20 or less is jumped in one tick.
				if (len > 20)
				{
					dlen = len / 10 + 10;
					if (dlen > 40)
						dlen = 40;
				}
				else
				{
					dlen = len;
				}

				if (len > dlen)
				{
					double ratio = dlen / len;
					targetHO = popup.HorizontalOffset + dx * ratio;
					targetVO = popup.VerticalOffset + dy * ratio;
				}

				popup.HorizontalOffset = targetHO;
				popup.VerticalOffset = targetVO;

			}
			catch
			{
			}
		}

		/// <summary>
		/// Queued on the popup's dispatcher. A known height shows the content at once; otherwise
		/// the grid is mounted in the metering canvas and shown from its Loaded handler.
		/// </summary>
		private void ChangeContent(string popupTitle, string popupDescription, string[] includes)
		{

			popup.Dispatcher.BeginInvoke(new Action(() =>
			{
				Grid newContent = GetPopupContent(popupTitle, popupDescription, includes);

                if (contentAndHeight.ContainsKey(newContent))
                {
                    ShowNewContent(newContent, contentAndHeight[newContent]);
                }
                else
                {
                    newContent.Loaded += new RoutedEventHandler(newContent_Loaded);
                    canvasMetering.Children.Clear();
                    canvasMetering.Children.Add(newContent);
                }

                // Turns any pending delayed close into an open request.
                onStartShow = true;
                popupTimer.Start();
			}));

		}
        private static Point ConvertToDevice(Point p, Matrix matrix)
        {
            return matrix.Transform(p);
        }
		/// <summary>
		/// Runs after the grid's first layout in the canvas, its first child. It unsubscribes so it
		/// runs once per grid.
		/// </summary>
		void newContent_Loaded(object sender, RoutedEventArgs e)
		{
            if (canvasMetering.Children.Count==0)
                return;
			Panel newContent = (Panel) canvasMetering.Children[0];
			newContent.Loaded -= new RoutedEventHandler(newContent_Loaded);

			double newContentHeight = newContent.ActualHeight + heightIndent;
			canvasMetering.Children.Clear();
            contentAndHeight[newContent] = newContentHeight;

            ShowNewContent(newContent, newContentHeight);
		}

		/// <summary>
		/// An empty popup shows the content at once, and the same single content is a no-op.
		/// Content still fading out is re-added as last from its current opacity. New content
		/// starts at opacity 0 with currentOp = 1 - lastOpacity + minOp, capped at 0: a fully
		/// opaque old content gives -0.3, about 117 ms of waiting.
		/// </summary>
		private void ShowNewContent(Panel newContent, double newContentHeight)
		{
			if (popupContent.Children.Count <= 1)
			{
				if (popupContent.Children.Count > 0)
				{
					if (popupContent.Children[0] == newContent)
						return;
				}
				else
				{
					newContent.Opacity = 1;
					currentOp = 1;
					popupContent.Children.Add(newContent);
					((Border)popup.Child).Height = newContentHeight;
					targetHeight = newContentHeight;
					return;
				}
			}

			int index = popupContent.Children.IndexOf(newContent);
			if (index >= 0)
			{
				currentOp = newContent.Opacity;
				popupContent.Children.RemoveAt(index);
			}
			else
			{
				newContent.Opacity = 0;
				currentOp = 1 - popupContent.Children[popupContent.Children.Count - 1].Opacity + minOp;
				if (currentOp > 0)
					currentOp = 0;
			}

			popupContent.Children.Add(newContent);
			targetHeight = newContentHeight;

			// Dividing by (1 - currentOp) makes the height land on the target at currentOp 1:
			// border 200, target 300, currentOp -0.3 gives heightStep ≈ 76.9.
			heightStep = (targetHeight - ((Border)popup.Child).Height) / (1 - currentOp);

			// The first tick then measures elapsed from this moment.
			changeContentStopwatch.Reset();
			changeContentStopwatch.Start();
		}

		public void PopupStartShow(string popupTitle, string popupDescription, string[] includes)
		{
			if (isDisabled || popup == null)
				return;

			ChangeContent(popupTitle, popupDescription, includes);
		}

		/// <summary>
		/// Used as a one-shot: it stops first, then opens or closes depending on onStartShow.
		/// </summary>
		private void popupTimer_Elapsed(object sender, EventArgs e)
		{
			popupTimer.Stop();
            if (onStartShow)
            {
                PopupStartShowCore();
            }
            else
            {
                PopupStopShowCore();
            }
		}

		/// <summary>
		/// Opens only when closed; content changes while open are handled by the content timer's
		/// cross-fade. Reading the monitor transform needs the owner's dispatcher and casts owner
		/// to Window and Visual.
		/// </summary>
		private void PopupStartShowCore()
		{
			if (!popup.IsOpen)
			{
				((Window)owner).Dispatcher.Invoke(new Action(() =>
				{
					currentMonitor = PresentationSource.FromVisual((Visual)owner).CompositionTarget.TransformToDevice;
				}));
				startPosition = owner.MousePosition;
				Point indent = ConvertToDevice(new Point(15, 15), currentMonitor);

				popup.VerticalOffset = indent.X;
				popup.HorizontalOffset = indent.Y;
				// Fades in on open; PopupStopShowCore sets None, so closing is instant.
				popup.PopupAnimation = PopupAnimation.Fade;
				popup.IsOpen = true;

				contentTimer.Start();
			}
		}

		/// <summary>
		/// Synchronous Invoke: the popup is closed before this returns, and stopping the timer
		/// keeps a queued open from reopening it.
		/// </summary>
		public void PopupStopShowImmediately()
		{
			if (isDisabled || popup == null)
				return;
			popup.Dispatcher.Invoke(new Action(() =>
			{
				popupTimer.Stop();
				PopupStopShowCore();
			}));
		}

		/// <summary>
		/// Closes after the 500 ms delay, unless a later PopupStartShow sets onStartShow back to
		/// true first.
		/// </summary>
		public void PopupStopShow()
		{
			if (isDisabled || popup == null)
				return;
			popup.Dispatcher.BeginInvoke(new Action(() =>
			{
				popupTimer.Stop();
                onStartShow = false;
                popupTimer.Start();
            }));
		}

        /// <summary>
        /// NaN returns the border to automatic height. Closing also raises Closed, which clears
        /// content and stops the content timer.
        /// </summary>
        private void PopupStopShowCore()
        {
            popup.PopupAnimation = PopupAnimation.None;
            popup.IsOpen = false;
            ((Border)popup.Child).Height = Double.NaN;
        }

	}
}
