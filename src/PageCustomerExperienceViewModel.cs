/*
 * The customer experience page: whether the user agrees to send usage data, and a validating flag
 * set while the pre-install check runs; Next goes out as OnNext. No page of this version shows it.
 */
using System;

namespace InstallerWPFUI
{
    public class PageCustomerExperienceViewModel : ObservableObject
    {
        bool isSendYes;
        bool isValidating;

        public bool IsSendYes
        {
            get { return isSendYes; }
            set
            {
                isSendYes = value;
                OnPropertyChanged("IsSendYes");
            }
        }

        public bool IsValidating
        {
            get { return isValidating; }
            set
            {
                isValidating = value;
                OnPropertyChanged("IsValidating");
            }
        }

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
