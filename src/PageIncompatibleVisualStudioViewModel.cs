/*
 * Warns about an incompatible development environment found on the computer, by its name; Next
 * goes out as OnNext.
 */
using System;

namespace InstallerWPFUI
{
    public class PageIncompatibleVisualStudioViewModel : ObservableObject
    {
        public PageIncompatibleVisualStudioViewModel(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        #region NextCommand
        public event EventHandler OnNext;
        public RelayCommand NextCommand { get { return new RelayCommand(NextExecute); } }
        void NextExecute(object obj)
        {
            if (OnNext != null)
                OnNext(this, null);
        }
        #endregion
    }
}
