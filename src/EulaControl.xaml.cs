/*
 * Shows the selected license text in a scrolling flow document and redraws it when the data
 * context or its SelectedEula changes. The text goes in two steps: the first part at once, and the
 * rest 600 ms later from a worker task, handed back to the UI thread. Each redraw cancels the
 * previous delayed step through the shared token source, so switching licenses quickly never
 * appends an old tail. On first load the scroll bar thumb gets a fixed height.
 */
namespace InstallerWPFUI
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    public partial class EulaControl : UserControl
    {
        /// <summary>
        /// Characters shown at once. A 2500-character text shows 1000 now and the other 1500 after
        /// the delay; a 400-character text shows all 400 and later adds an empty string.
        /// </summary>
        const int firstPartLength = 1000;

        PageEulaViewModel viewModel;
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();


        public EulaControl()
        {
            InitializeComponent();
            paragraph.Inlines.Clear();
            this.DataContextChanged += EulaControl_DataContextChanged;
            this.Loaded += EulaControl_Loaded;
        }

        void EulaControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so the track is fixed only once; the template parts it looks up exist
            // only after the control has loaded.
            this.Loaded -= EulaControl_Loaded;
            this.SetFixedTrack();
        }

        void SetFixedTrack()
        {
            ScrollViewer scrollViewer = this.FindScrollViewer(this.rtb);
            ScrollBar scrollBar = this.FindElement(scrollViewer, "PART_VerticalScrollBar") as ScrollBar;
            Track track = this.FindElement(scrollBar, "PART_Track") as Track;
            // A NaN viewport size stops the track from sizing the thumb from the visible fraction,
            // so the thumb keeps the fixed 10-unit height.
            track.ViewportSize = double.NaN;
            track.Thumb.Height = 10;
        }

        ScrollViewer FindScrollViewer(FlowDocumentScrollViewer root)
        {
            return this.FindElement(root, "PART_ContentHost") as ScrollViewer;
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first element with the given Name.
        /// Children that are not FrameworkElements are skipped along with their subtrees, and null
        /// means there was no match.
        /// </summary>
        FrameworkElement FindElement(FrameworkElement root, string name)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(root, i) as FrameworkElement;
                if (child != null)
                {
                    if (child.Name == name)
                    {
                        return child;
                    }

                    child = this.FindElement(child, name);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        void EulaControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches from the previous view model so its selection changes no longer redraw this
            // control.
            if (viewModel != null)
                viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            viewModel = e.NewValue as PageEulaViewModel;
            AppendEulaText();
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEula")
                AppendEulaText();
        }

        void AppendEulaText()
        {
            paragraph.Inlines.Clear();
            // Starts a newly chosen license at its top instead of at the old scroll offset.
            this.ScrollToHome();

            string text = viewModel.SelectedEula.Text;

            int shownLength = (text.Length >= firstPartLength) ? firstPartLength : text.Length;
            String firstPart = text.Substring(0, shownLength);
            text = text.Remove(0, shownLength);

            paragraph.Inlines.Add(firstPart);

            // Cancelling the old source before replacing it makes any pending tail from an earlier
            // selection skip its append.
            this.cancellationTokenSource.Cancel();
            this.cancellationTokenSource = new CancellationTokenSource();
            new TaskFactory().StartNew((t) =>
            {
                System.Threading.Thread.Sleep(600);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Checked on the UI thread just before appending, after the delay, through the
                    // token source passed in as the task state.
                    if (!this.IsEnabled || (t as CancellationTokenSource).IsCancellationRequested)
                    {
                        return;
                    }

                    paragraph.Inlines.Add(text);
                }));
            }, this.cancellationTokenSource);
        }

        void ScrollToHome()
        {
            ScrollViewer scrollViewer = this.FindScrollViewer(this.rtb);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHome();
            }
        }
    }
}
