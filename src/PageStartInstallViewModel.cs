/*
 * The start page offering a registered install or a trial. The parameterless constructor gives
 * the universal trial page with its own title and annotation and no version; the single-product
 * page passes its own through the protected constructor. The choices go out as
 * OnInstallRegistered and OnInstallTrial.
 */
using System;

namespace InstallerWPFUI
{
    public class PageStartInstallViewModel : PageStartInstallViewModelBase
    {
        public PageStartInstallViewModel()
            : base("Install the products", "Install the products you have registered, or try them free for 30 days.", string.Empty)
        {
        }

        protected PageStartInstallViewModel(string title, string annotation, string version)
            : base(title, annotation, version)
        {
        }

        #region InstallRegisteredCommand
        public event EventHandler OnInstallRegistered;
        public RelayCommand InstallRegisteredCommand { get { return new RelayCommand(InstallRegisteredExecute); } }
        void InstallRegisteredExecute(object obj)
        {
            if (OnInstallRegistered != null)
                OnInstallRegistered(this, null);
        }
        #endregion

        #region InstallTrialCommand
        public event EventHandler OnInstallTrial;
        public RelayCommand InstallTrialCommand { get { return new RelayCommand(InstallTrialExecute); } }
        void InstallTrialExecute(object obj)
        {
            if (OnInstallTrial != null)
                OnInstallTrial(this, null);
        }
        #endregion
    }
}
