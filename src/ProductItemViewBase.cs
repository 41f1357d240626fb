/*
 * Common part of a checkable list item: internal and shown name, checked, installed and enabled
 * state, and the tooltip. Each setter raises its change notice.
 */
namespace InstallerWPFUI
{
    public class ProductItemViewBase : ItemEmpty
    {
        bool isChecked;
        bool isInstalled;
        bool isEnabled = true;
        TextWithLinksViewModel tooltip;

        public ProductItemViewBase(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        public bool IsInstalled
        {
            get { return isInstalled; }
            set
            {
                isInstalled = value;
                OnPropertyChanged("IsInstalled");
            }
        }
        /// <summary>
        /// True until set.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        public TextWithLinksViewModel Tooltip
        {
            get { return tooltip; }
            set
            {
                tooltip = value;
                OnPropertyChanged("Tooltip");
            }
        }
    }
}
