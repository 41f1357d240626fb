/*
 * A loading indicator that stays collapsed and idle until AnimationEnabled becomes true. That
 * starts the storyboard "sbwbLoading" from its resources and makes the control visible; false
 * stops it and collapses the control. Fill passes its brush to the inner element mp. Both
 * property-changed callbacks call the CLR setters, so bindings and direct assignments do the same
 * work.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    /// <summary>
    /// Interaction logic for ViewboxLoading.xaml
    /// </summary>
    public partial class ViewboxLoading : Viewbox
    {
        Storyboard sbLoading;
        public ViewboxLoading()
        {
            InitializeComponent();
            sbLoading = (Storyboard)Resources["sbwbLoading"];
            // Starts collapsed to match the false default of AnimationEnabled.
            Visibility = Visibility.Collapsed;
        }

        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(ViewboxLoading), new PropertyMetadata(OnFillPropertyChanged));

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set
            {
                mp.Fill = value;
                SetValue(FillProperty, value);
            }
        }

        /// <summary>
        /// Routes values from bindings or styles through the setter so they also reach mp.Fill;
        /// setting the same value again raises no further change.
        /// </summary>
        private static void OnFillPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ViewboxLoading).Fill = (Brush)e.NewValue;
        }

        /// <summary>
        /// Binds two-way by default, so a bound source sees the value the control holds.
        /// </summary>
        public static readonly DependencyProperty AnimationEnabledProperty = DependencyProperty.Register("AnimationEnabled", typeof(bool), typeof(ViewboxLoading), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAnimationEnabledChanged));

        private static void OnAnimationEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ViewboxLoading).AnimationEnabled = (bool)e.NewValue;
        }

        public bool AnimationEnabled
        {
            get { return (bool)GetValue(AnimationEnabledProperty); }
            set
            {
                ChangeAnimation(value);
                SetValue(AnimationEnabledProperty, value);
            }
        }

        private void ChangeAnimation(bool enabled)
        {
            if (enabled)
            {
                sbLoading.Begin();
                Visibility = Visibility.Visible;
            }
            else
            {
                if (sbLoading != null)
                    sbLoading.Stop();
                Visibility = Visibility.Collapsed;
            }
        }

    }
}
