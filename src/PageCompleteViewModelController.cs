/*
 * Builds the final summary page from the outcome of the run and handles its actions.
 * CreateViewModel picks a title, an annotation and link buttons from the install type, error,
 * warnings and demo list. It also keeps the core interface for the save-log handler. Buttons open
 * their Command with Process.Start; demo buttons report a failure in a message box, while other
 * links fail quietly.
 */
using InstallerUIEngine.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace InstallerWPFUI
{

    public class PageCompleteViewModelController
    {
        /// <summary>
        /// Set by each CreateViewModel call and used later when the log is saved.
        /// </summary>
        ITransferToCore transferToCore;
        public PageCompleteViewModel CreateViewModel(InstallType installType, ProcessErrorType error, Dictionary<string, string> demos, string warnings, bool hasAccount, string installerName, ITransferToCore transferToCore)
        {
            var viewModel = new PageCompleteViewModel();
            this.transferToCore = transferToCore;
            bool hasWarnings = !String.IsNullOrEmpty(warnings);
            // True for any warning text, any error, or any type other than Install and Modify; for
            // example, a clean Repair still counts.
            bool useWarnings = hasWarnings || error != ProcessErrorType.None || (installType != InstallType.Install && installType != InstallType.Modify);
            viewModel.Errors = warnings;
            viewModel.Title = CreateTitle(installType, error != ProcessErrorType.None, hasWarnings);
            viewModel.OnSaveLog += ViewModel_OnSaveLog;
            viewModel.InstallerName = installerName;
            // A clean Install or Modify gets the annotation, and Remove gets it whenever warnings
            // are empty, even after an error; demos is read only on the paths that build the
            // annotation or buttons.
            if (!useWarnings || (installType == InstallType.Remove && String.IsNullOrEmpty(warnings)))
            {
                viewModel.Annotation = CreateAnnotation(hasAccount, demos.Count > 0, installType == InstallType.Remove);
            }
            // Link buttons appear only for a clean Install or Modify.
            if (!useWarnings)
            {
                viewModel.Buttons.AddRange(CreateButtons(demos, hasAccount, transferToCore.GetGetStartedLink()));
            }
            return viewModel;
        }

        void ViewModel_OnSaveLog(object sender, EventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // Starts in the user's Documents folder with the installer name as the file name; the
            // log is written only when the user confirms the dialog.
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.Filter = String.Format("{0}|*.log", Resources.openFileDialog_filterText);
            saveFileDialog.DefaultExt = "log";
            // The sender must be the PageCompleteViewModel that raised OnSaveLog.
            saveFileDialog.FileName = ((PageCompleteViewModel)sender).InstallerName;
            saveFileDialog.CreatePrompt = false;
            bool? result = saveFileDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                transferToCore.SaveLog(saveFileDialog.FileName);
            }
        }

        string CreateTitle(InstallType installType, bool isFailed, bool hasWarnings)
        {
            // Failure takes precedence over every install type.
            if (isFailed)
                return Resources.pageComplete_InstallationFailed;

            switch (installType)
            {
                case InstallType.Install:
                case InstallType.Modify:
                case InstallType.Repair:
                    // Warnings only switch the wording between the complete text and the success
                    // text.
                    if (hasWarnings)
                        return Resources.pageComplete_InstallationCompleteText;
                    return Resources.pageComplete_InstallationSuccessText;
                case InstallType.Remove:
                    return Resources.pageComplete_RemoveCompleteText;
                case InstallType.Update:
                    return Resources.pageComplete_UpdateCompleteText;
                case InstallType.Register:
                    return Resources.pageComplete_RegisterCompleteText;
                default:
                    return Resources.pageComplete_InstallationCompleteText;
            }
        }

        string CreateAnnotation(bool hasAccount, bool hasDemos, bool isRemove)
        {
            if (isRemove)
                return Resources.UninstallFinishMessage;

            // Removal ignores account and demos; otherwise four texts cover registered or trial,
            // each with or without demos.
            if (hasAccount)
            {
                return hasDemos ? Resources.CompleteAnnotationRegisteredWithDemos : Resources.CompleteAnnotationRegisteredWithoutDemos;
            }
            return hasDemos ? Resources.CompleteAnnotationTrialWithDemos : Resources.CompleteAnnotationTrialWithoutDemos;

        }

        List<CompleteButtonViewModel> CreateButtons(Dictionary<string, string> demos, bool hasAccount, string getStartedUrl)
        {
            // Support always comes first and get-started second; for example, an empty demo list
            // gives just these two buttons.
            List<CompleteButtonViewModel> result = new List<CompleteButtonViewModel>();

            string hint = hasAccount ? Resources.pageComplete_supportLinkRegisteredHint : Resources.pageComplete_supportLinkTrialHint;
            var caption = hasAccount ? Resources.pageComplete_supportLinkRegister : Resources.pageComplete_supportLinkTrial;
            CompleteButtonViewModel supportButton = new CompleteButtonViewModel(caption, "SupportCenter", hint, Resources.pageComplete_supportLinkURL);
            supportButton.OnClick += ButtonLink_OnClick;
            result.Add(supportButton);

            CompleteButtonViewModel getStartedButton = new CompleteButtonViewModel(Resources.ButtonGetStartedCaption, "GetStarted", Resources.ButtonGetStartedHint, getStartedUrl);
            getStartedButton.OnClick += ButtonLink_OnClick;
            result.Add(getStartedButton);

            // One demo button is made when the list has a single entry or a Components key, and
            // the Components command is preferred. For example, a Components entry plus another
            // entry still yields one button. Otherwise each of the two recognised keys adds its
            // own button, and other keys are ignored.
            if (demos.Count == 1 || demos.ContainsKey("Components"))
            {
                string componentsCommand = demos.ContainsKey("Components") ? demos["Components"] : demos.Values.First();
                CompleteButtonViewModel demoButton = new CompleteButtonViewModel(Resources.ButtonDemoSingleCaption, "Demos", Resources.ButtonDemoSingleHint, componentsCommand);
                demoButton.OnClick += ButtonDemo_OnClick;
                result.Add(demoButton);
            }
            else
            {
                if (demos.ContainsKey("DXperience"))
                {
                    CompleteButtonViewModel currentButton = new CompleteButtonViewModel(Resources.ButtonDXPerienceDemoCaption, "DXPerienceDemo", null, demos["DXperience"]);
                    currentButton.OnClick += ButtonDemo_OnClick;
                    result.Add(currentButton);
                }
                if (demos.ContainsKey("DevExtreme"))
                {
                    CompleteButtonViewModel currentButton = new CompleteButtonViewModel(Resources.ButtonDevExtremeDemoCaption, "DevExtremeDemo", null, demos["DevExtreme"]);
                    currentButton.OnClick += ButtonDemo_OnClick;
                    result.Add(currentButton);
                }
            }

            return result;
        }

        /// <summary>
        /// A demo that cannot be started shows an error box.
        /// </summary>
        void ButtonDemo_OnClick(object sender, EventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(((CompleteButtonViewModel)sender).Command) { UseShellExecute = true });
            }
            catch
            {
                MessageBox.Show(Resources.pageComplete_CannotStartDemo, Resources.error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Any failure to open a link is ignored.
        /// </summary>
        void ButtonLink_OnClick(object sender, EventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(((CompleteButtonViewModel)sender).Command) { UseShellExecute = true });
            }
            catch { }
        }
    }
}
