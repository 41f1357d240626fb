/*
 * The main window. It shows the control for the view model's current page, sliding it in by
 * CurrentAnimation, and the control for the front page over it. The window's own close runs the
 * view model's CloseCommand instead of closing, unless the view model's Close() asked for it.
 * MousePosition gives the pointer in screen pixels for the product popup.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace InstallerWPFUI
{
    public partial class MainWindow : Window, IWindowWithMousePosition
    {
        IPagesProvider pagesProvider;
        MainWindowViewModel viewModel;
        /// <summary>
        /// Set by the view model's Close(): the next close goes through.
        /// </summary>
        bool isCloseAsked;
        /// <summary>
        /// True while OnClosing runs the CloseCommand, where calling Close() again is not allowed.
        /// </summary>
        bool isInClosing;

        public MainWindow(IPagesProvider pagesProvider)
        {
            this.pagesProvider = pagesProvider;
            InitializeComponent();
            DataContextChanged += MainWindow_DataContextChanged;
        }

        public Point MousePosition
        {
            get { return PointToScreen(Mouse.GetPosition(this)); }
        }

        void MainWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            viewModel = (MainWindowViewModel)e.NewValue;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            viewModel.OnCloseWindow += ViewModel_OnCloseWindow;
            ShowPage();
            ShowModalPage();
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPageViewModel")
                ShowPage();
            if (e.PropertyName == "ModalPageViewModel")
                ShowModalPage();
        }

        /// <summary>
        /// Left slides the page in from the right edge, Right from the left edge, Show puts it in
        /// place at once.
        /// </summary>
        void ShowPage()
        {
            pageHost.Content = pagesProvider.GetPage(viewModel.CurrentPageViewModel);
            TranslateTransform transform = new TranslateTransform();
            pageHost.RenderTransform = transform;
            double from = 0;
            if (viewModel.CurrentAnimation == ShowPageAnimation.Left)
                from = pageHost.ActualWidth;
            if (viewModel.CurrentAnimation == ShowPageAnimation.Right)
                from = -pageHost.ActualWidth;
            if (viewModel.CurrentAnimation != ShowPageAnimation.Show)
                transform.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(from, 0, TimeSpan.FromMilliseconds(300)));
        }

        void ShowModalPage()
        {
            modalHost.Content = pagesProvider.GetPage(viewModel.ModalPageViewModel);
        }

        void ViewModel_OnCloseWindow(object sender, EventArgs e)
        {
            isCloseAsked = true;
            if (!isInClosing)
                Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!isCloseAsked)
            {
                isInClosing = true;
                viewModel.CloseCommand.Execute(null);
                isInClosing = false;
                e.Cancel = !isCloseAsked;
            }
            base.OnClosing(e);
        }
    }
}
