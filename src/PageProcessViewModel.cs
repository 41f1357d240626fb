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

        public ProgressViewModel DownloadProgress { get; private set; }
        public PageProcessViewModel(ProgressViewModel installProgress, ProgressViewModel downloadProgress)
        {
            DownloadProgress = downloadProgress;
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
        /// using DownloadProgress.
        /// </summary>
        public bool IsDownload { get { return DownloadProgress != null; } }

        public ProgressViewModel InstallProgress { get; private set; }
    }
}
