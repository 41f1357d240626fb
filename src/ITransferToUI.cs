/*
 * The wizard's side, called by the installer engine; TransferToUI implements it.
 */
using System;

namespace InstallerWPFUI
{
    /// <summary>
    /// Calls from the engine into the wizard: progress as a value and its maximum, answers to the
    /// login and pre-install checks, errors, the banner as raw bytes, and the run's end.
    /// </summary>
    public interface ITransferToUI
    {
        IntPtr Show(ITransferToCore transferToCore);
        void SetProgressInstall(int value, int maxValue);
        void SetProgressDownload(int value, int maxValue);
        void Finish();
        void ValidateLoginResult(LoginResult result);
        void ValidateBeforeInstallFinish();
        void RiseCriticalError(string text, string url, bool canContinue);
        void RiseProcessError(ProcessErrorType error);
        void SetBanner(byte[] banner);
    }
}
