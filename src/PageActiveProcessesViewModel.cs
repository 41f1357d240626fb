/*
 * Backs the page that lists running programs blocking setup: the list as one string with one line
 * per program, a loading flag, and OnContinue, raised with null arguments when the user chooses to
 * go on.
 */
using System;
namespace InstallerWPFUI
{
    public class PageActiveProcessesViewModel : ObservableObject
    {
        string activeProcesses;
        bool isLoading;
        #region ContinueCommand
        public event EventHandler OnContinue;
        /// <summary>
        /// A new command instance is returned on each read.
        /// </summary>
        public RelayCommand ContinueCommand { get { return new RelayCommand(ContinueExecute); } }
        void ContinueExecute(object obj)
        {
            if (OnContinue != null)
                OnContinue(this, null);
        }
        #endregion

        public string ActiveProcesses
        {
            get { return activeProcesses; }
            set
            {
                activeProcesses = value;
                OnPropertyChanged("ActiveProcesses");
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
    }

}
