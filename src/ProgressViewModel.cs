/*
 * Holds one progress bar's title, current value and maximum; each setter raises a change notice on
 * every assignment, even when the value is unchanged.
 */
namespace InstallerWPFUI
{
    public class ProgressViewModel : ObservableObject
    {
        string title;
        int maxValue, value;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }
        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public ProgressViewModel(string title)
        {
            Title = title;
            // Starts at 0 of 1; neither setter checks Value against MaxValue, so callers keep
            // Value in range.
            MaxValue = 1;
            this.value = 0;
        }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
