/*
 * Pairs a licence agreement's name and text, fixed at construction, with a selection flag used for
 * listing and picking agreements.
 */
namespace InstallerWPFUI
{
    public class EulaComponentViewModel : ObservableObject
    {
        bool isSelected;

        public EulaComponent EulaComponent { get; private set; }

        public EulaComponentViewModel(EulaComponent eulaComponent)
        {
            EulaComponent = eulaComponent;
        }

        /// <summary>
        /// Raises a change notice only when the value actually changes, so setting the same value
        /// twice notifies once.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }

    public class EulaComponent
    {
        public EulaComponent(string name, string text)
        {
            Name = name; 
            Text = text;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            private set;
        }
    }
}
