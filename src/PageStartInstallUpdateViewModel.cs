/*
 * The start page when an older version is installed: title, version, a what's-new link opened by
 * WhatsNewCommand (a failure ignored), and the update button going out as OnInstallUpdate.
 */
using System;
using System.Diagnostics;

namespace InstallerWPFUI
{
    public class PageStartInstallUpdateViewModel : PageStartInstallViewModelBase
    {
        public PageStartInstallUpdateViewModel(string title, string version, string whatsNewLink)
            : base(title, string.Empty, version)
        {
            WhatsNewLink = whatsNewLink;
        }

        public string WhatsNewLink { get; private set; }

        #region WhatsNewCommand
        public RelayCommand WhatsNewCommand { get { return new RelayCommand(WhatsNewExecute); } }
        void WhatsNewExecute(object obj)
        {
            try
            {
                Process.Start(new ProcessStartInfo(WhatsNewLink) { UseShellExecute = true });
            }
            catch { }
        }
        #endregion

        #region InstallUpdateCommand
        public event EventHandler OnInstallUpdate;
        public RelayCommand InstallUpdateCommand { get { return new RelayCommand(InstallUpdateExecute); } }
        void InstallUpdateExecute(object obj)
        {
            if (OnInstallUpdate != null)
                OnInstallUpdate(this, null);
        }
        #endregion
    }
}
