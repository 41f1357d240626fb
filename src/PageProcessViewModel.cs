/*
 * Groups the install progress, the optional download progress, the download info line and an abort
 * event, raised with null arguments, for the install progress page.
 */
namespace InstallerWPFUI
{
    public class PageProcessViewModel : ObservableObject
    {
        string downloadInfo;
        #region Abort command
        public event System.EventHandler OnAbort;
        public RelayCommand AbortCommand { get { return new RelayCommand(AbortExecute); } }
        void AbortExecute(object obj)
        {
            if (OnAbort != null)
                OnAbort(this, null);
        }
        #endregion

        public ProgressViewModel DowloadProgress { get; private set; }
        public PageProcessViewModel(ProgressViewModel installProgress, ProgressViewModel dowloadProgress)
        {
            DowloadProgress = dowloadProgress;
            InstallProgress = installProgress;
        }

        public string DownloadInfo
        {
            get { return downloadInfo; }
            set
            {
                downloadInfo = value;
                OnPropertyChanged("DownloadInfo");
            }
        }

        /// <summary>
        /// Download progress is null when no download takes place, so views check IsDownload before
        /// using DowloadProgress.
        /// </summary>
        public bool IsDownload { get { return DowloadProgress != null; } }

        public ProgressViewModel InstallProgress { get; private set; }
    }
}
