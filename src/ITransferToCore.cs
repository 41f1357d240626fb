/*
 * The installer engine's side, called by the wizard. Calls that take time (ValidateLogin,
 * ValidateBeforeInstall, Install) return at once and answer later through ITransferToUI.
 */
namespace InstallerWPFUI
{
    public interface ITransferToCore
    {
        string GetInstallationCaption();
        string GetInstallationAnnotation();
        string GetVersion();
        string GetWhatsNewLink();
        string GetUpdateWebInstallerLink();
        string GetOfflineInstallerLink();
        string GetGetStartedLink();
        string GetRegistrationInformation();
        string GetDestination();
        string GetProcessErrors();

        bool IsCombinedInstallation();
        bool IsRegistered();
        bool IsRegistrationOnly();
        bool HasToolboxProblems();
        bool IsShowProductsAsListForRegistered();
        bool IsCanInstallRegistered();
        bool IsDownloadFromWeb();

        InstallState GetInstallState();
        string[] GetIncompatibleVSNames();
        string[] GetProductNames();

        void SetLogin(string email, string password);
        void GetLogin(out string email, out string password);
        /// <summary>
        /// Answers later through ITransferToUI.ValidateLoginResult.
        /// </summary>
        void ValidateLogin();
        bool ValidateRegistrationCode(string code);

        void SetInstallType(InstallType installType);
        void SetDestination(string destination);
        InstallAvailability GetInstallAvailability(out string[] processes);
        /// <summary>
        /// Answers later through ITransferToUI.ValidateBeforeInstallFinish.
        /// </summary>
        void ValidateBeforeInstall();
        bool IsFewMemory(out string gbytes);
        /// <summary>
        /// Reports through ITransferToUI.SetProgressDownload and SetProgressInstall, may call
        /// RiseProcessError, and ends with ITransferToUI.Finish.
        /// </summary>
        void Install();
        void RiseProcessErrorResult(ProcessErrorResult result);

        void GetDemos(out string[] names, out string[] links);
        void SaveLog(string fileName);
        void LogError(string text);
        void Finish();

        DxProduct[] GetProducts(bool isShowList);
        void GetDemosSourcesChecked(out bool demos, out bool sources);
        EulaComponent GetEula(string productName, bool isRegistered);
        void SetProducts(string[] products, string[] advancedOptions);
    }
}
