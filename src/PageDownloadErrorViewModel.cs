/*
 * The page shown when a download fails: the link to the offline installer (opened by
 * OpenLinkCommand, a failure ignored), and Retry and Exit going out as events.
 */
using System;
using System.Diagnostics;

namespace InstallerWPFUI
{
    /// <summary>
    /// Keeps the offline installer link fixed from construction and exposes three commands. The
    /// link command acts on its own, while Retry and Exit only notify, so the page's subscriber
    /// decides what they mean.
    /// </summary>
    public class PageDownloadErrorViewModel : ObservableObject
    {
        public PageDownloadErrorViewModel(string offlineInstallerLink)
        {
            OfflineInstallerLink = offlineInstallerLink;
        }

        public string OfflineInstallerLink { get; private set; }

        #region OpenLinkCommand
        public RelayCommand OpenLinkCommand { get { return new RelayCommand(OpenLinkExecute); } }
        void OpenLinkExecute(object obj)
        {
            try
            {
                // UseShellExecute lets the system's default handler open the link; without it the
                // string is started as a program file, which fails for a web address.
                Process.Start(new ProcessStartInfo(OfflineInstallerLink) { UseShellExecute = true });
            }
            catch { }
        }
        #endregion

        #region RetryCommand
        public event EventHandler OnRetry;
        public RelayCommand RetryCommand { get { return new RelayCommand(RetryExecute); } }
        void RetryExecute(object obj)
        {
            // With no subscriber Retry does nothing; handlers get this view model as sender and
            // null event data.
            if (OnRetry != null)
                OnRetry(this, null);
        }
        #endregion

        #region ExitCommand
        public event EventHandler OnExit;
        public RelayCommand ExitCommand { get { return new RelayCommand(ExitExecute); } }
        void ExitExecute(object obj)
        {
            if (OnExit != null)
                OnExit(this, null);
        }
        #endregion
    }
}
