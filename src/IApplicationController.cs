/*
 * What TransferToUI hands on to the wizard's controller on the window's thread.
 */
namespace InstallerWPFUI
{
    public interface IApplicationController
    {
        void SetProgress(ProgressAction action, int value, int maxValue);
        void Finish();
        void ValidateLoginResult(LoginResult result);
        void ValidateBeforeInstallFinish();
        void ShowWarningMessage(string message, string url, bool canContinue, bool showImage);
        void RiseProcessError(ProcessErrorType error);
        void SetProcessBanner(System.Drawing.Bitmap banner);
    }
}
