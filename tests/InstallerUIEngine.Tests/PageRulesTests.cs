/*
 * The rules the pages rest on: login results, the destination check, the download text and
 * speed, the final page's titles, annotations and buttons, and the window's page stack and front
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using InstallerUIEngine.Properties;
using InstallerWPFUI;
using Xunit;

namespace InstallerUIEngine.Tests
{
    /// <summary>
    /// Checks single pages and the window controller on their own, building each view-model
    /// controller directly instead of going through the whole wizard. The login tests push a
    /// LoginResult through SetValidationResult and read back the message, its link and the field
    /// flags. The download test subclasses the process controller so that the clock and the timer
    /// are driven by hand, one tick at a time. The final-page tests build PageCompleteViewModel
    /// through the Complete helper, and the window tests push plain strings as pages, then read the
    /// stack back through Back, Cancel and the front-page calls.
    /// </summary>
    public class PageRulesTests
    {
        /// <summary>
        /// Each row gives a result, the resource key of its message, the key of its link (null when
        /// no link is expected), whether the email, password and login-success flags should all
        /// still read valid, and whether the offline registration entry should show.
        /// InvalidCredentials is the only row that marks the fields invalid, and ServerNotResponse
        /// is the only row with no link and with the offline entry shown.
        /// </summary>
        [Theory]
        [InlineData(LoginResult.AccountDisabled, "loginErrorAccountDisabled", "emailClientServices", true, false)]
        [InlineData(LoginResult.GeneralError, "loginErrorGeneral", "emailSupportTeam", true, false)]
        [InlineData(LoginResult.InvalidCredentials, "loginErrorInvalidCredentials", "emailSupportTeam", false, false)]
        [InlineData(LoginResult.NoLicenses, "loginErrorNoLicenses", "emailClientServices", true, false)]
        [InlineData(LoginResult.ServerNotResponse, "pageLogin_ConnectionErrorTryAgainText", null, true, true)]
        [InlineData(LoginResult.NoMoreFreeLicense, "loginErrorNoMoreFreeLicense", "emailClientServices", true, false)]
        [InlineData(LoginResult.LicenseRevoked, "loginErrorLicenseRevoked", "emailClientServices", true, false)]
        public void LoginFailures_ShowTheirMessageAndLink(LoginResult result, string text, string link, bool fieldsValid, bool offline)
        {
            var controller = new PageLoginViewModelController(new TestPasswordBox(), true);
            // Next is run first so that the page is validating, which lets the final IsValidating
            // check show that the answer ends validation.
            controller.ViewModel.NextCommand.Execute(null);

            controller.SetValidationResult(result);

            PageLoginViewModel page = controller.ViewModel;
            Assert.True(page.ErrorMessageVisible);
            // Message and link are looked up by key through the ResourceManager because InlineData
            // needs constants, and the Resources properties are not constants.
            Assert.Equal(Resources.ResourceManager.GetString(text), page.ErrorMessage.Text);
            Assert.Equal(link == null ? null : Resources.ResourceManager.GetString(link), page.ErrorMessage.Link);
            // The three flags are joined so that one row value covers them all; a false row
            // expects at least one of them to be cleared.
            Assert.Equal(fieldsValid, page.Email.IsValid && page.IsPasswordValid && page.IsValidationLoginSuccess);
            Assert.Equal(offline, page.IsRegisterOfflineVisible);
            Assert.False(page.IsValidating);
        }

        [Fact]
        public void LoginSuccess_ClearsTheError()
        {
            var controller = new PageLoginViewModelController(new TestPasswordBox(), false);
            // InvalidCredentials comes first so that the fields are invalid and a message is
            // showing before Success has to undo both.
            controller.SetValidationResult(LoginResult.InvalidCredentials);

            controller.SetValidationResult(LoginResult.Success);

            Assert.False(controller.ViewModel.ErrorMessageVisible);
            Assert.Null(controller.ViewModel.ErrorMessage);
            Assert.True(controller.ViewModel.Email.IsValid && controller.ViewModel.IsPasswordValid);
        }

        /// <summary>
        /// Rows cover empty text, whitespace, a relative path, a path with a NUL character, the
        /// root alone, and an absolute folder below the root; only the last one is expected to
        /// pass.
        /// </summary>
        [Theory]
        [InlineData("", false)]
        [InlineData("   ", false)]
        [InlineData("relative/folder", false)]
        [InlineData("/opt/bad\0name", false)]
        [InlineData("/", false)]
        [InlineData("/opt/Example", true)]
        public void Destination_MustBeAFolderBelowADrive(string path, bool valid)
        {
            // One licence component is passed so the page has a EULA to show; path is the starting
            // destination.
            var page = new PageDestinationViewModelController().GetViewModel(new List<EulaComponent> { new EulaComponent("L", "text") }, path);
            bool accepted = false;
            // The OnAccept handler is how the test sees acceptance: AcceptCommand is run whatever
            // the path, and the event must stay silent when the path is invalid.
            page.OnAccept += (s, e) => accepted = true;

            page.AcceptCommand.Execute(null);

            Assert.Equal(valid, accepted);
            Assert.Equal(valid, page.DestinationValidator.IsValid);
        }

        /// <summary>
        /// Takes over the clock and the timer. StartUpdateDownloadInfo is emptied so no real timer
        /// runs, Tick moves Now and calls UpdateDownloadInfo by hand, and each history sample is
        /// stamped with Now instead of the time it was given.
        /// </summary>
        class ClockedProcessController : PageProcessViewModelController
        {
            /// <summary>
            /// A fixed start, so every elapsed time in the samples comes only from the test moving
            /// Now.
            /// </summary>
            public DateTime Now = new DateTime(2026, 1, 1);
            /// <summary>
            /// HistoryDelay stretches each sample recording; inHistory counts callers inside
            /// UpdateDownloadHistory at once, and HistoryOverlapped stays set once that count has
            /// passed one.
            /// </summary>
            public int HistoryDelay;
            public bool HistoryOverlapped;
            int inHistory;
            public ClockedProcessController(bool isDownload) : base(InstallType.Install, isDownload) { }
            protected override void StartUpdateDownloadInfo() { }
            protected override void UpdateDownloadHistory(double newDownloadedValueMB, DateTime dateTime)
            {
                // The increment is atomic, so two threads entering together cannot both read 1;
                // any value above 1 means another call is still inside.
                if (Interlocked.Increment(ref inHistory) > 1)
                    HistoryOverlapped = true;
                // The sleep holds a caller inside long enough for a concurrent second call to be
                // caught by the counter.
                Thread.Sleep(HistoryDelay);
                // The dateTime argument is dropped in favour of Now, so sample times follow the
                // test's clock.
                base.UpdateDownloadHistory(newDownloadedValueMB, Now);
                Interlocked.Decrement(ref inHistory);
            }
            /// <summary>
            /// Tick(0) refreshes the text without moving time; a positive count makes time pass
            /// with no new data.
            /// </summary>
            public void Tick(int seconds)
            {
                Now = Now.AddSeconds(seconds);
                UpdateDownloadInfo();
            }
        }

        [Fact]
        public void DownloadText_ShowsSizeAndSpeedOverThreeMegabytes_AndFallsWhileStalled()
        {
            // Bytes in one megabyte, so the byte counts below read back as whole megabyte figures
            // in the text.
            const int MB = 1048576;
            var controller = new ClockedProcessController(true);
            PageProcessViewModel page = controller.GetViewModel();

            // Samples of 1 MB and then 2 MB one second apart; at 2 MB the text is expected to have
            // no speed part.
            controller.SetProgress(ProgressAction.Download, 1 * MB, 100 * MB);
            controller.Now = controller.Now.AddSeconds(1);
            controller.SetProgress(ProgressAction.Download, 2 * MB, 100 * MB);
            controller.Tick(0);
            Assert.Equal("2 of 100MB", page.DownloadInfo);
            controller.Now = controller.Now.AddSeconds(1);
            controller.SetProgress(ProgressAction.Download, 5 * MB, 100 * MB);
            controller.Tick(0);
            // From 2 to 5 MB in one second gives 3 MB/s; the expected text is formatted with
            // InstalledUICulture because the decimal separator depends on the culture.
            Assert.Equal("5 of 100MB, " + string.Format(CultureInfo.InstalledUICulture, "{0:0.00} MB/s", 3.0), page.DownloadInfo);
            // Nine more seconds with no new data lowers the speed. The expected figure matches 3
            // MB over the ten seconds since the 2 MB sample: 3 × 1048576 / 10 / 1024 = 307.2,
            // shown as "307" in kB/s.
            controller.Tick(9);
            Assert.Equal("5 of 100MB, 307 kB/s", page.DownloadInfo);

            // A timer tick and a new value record their samples one after the other.
            controller.HistoryDelay = 200;
            // The tick runs on another thread while SetProgress runs here; with each recording
            // held for 200 ms, any overlap between them would set HistoryOverlapped.
            var tick = new Thread(() => controller.Tick(0));
            tick.Start();
            controller.SetProgress(ProgressAction.Download, 6 * MB, 100 * MB);
            tick.Join();
            Assert.False(controller.HistoryOverlapped);

            // A controller built with isDownload false is expected to keep IsDownload false even
            // after it receives a download progress value.
            var installOnly = new ClockedProcessController(false);
            installOnly.GetViewModel();
            installOnly.SetProgress(ProgressAction.Download, 1, 2);
            Assert.False(installOnly.GetViewModel().IsDownload);
        }

        /// <summary>
        /// Each demo name maps to the name plus ".exe" as its link; the defaults are no error, no
        /// warnings and an account, and every call gets a new TestCore.
        /// </summary>
        static PageCompleteViewModel Complete(InstallType type, ProcessErrorType error = ProcessErrorType.None, string warnings = "", bool hasAccount = true, params string[] demos)
        {
            var demoLinks = demos.ToDictionary(d => d, d => d + ".exe");
            return new PageCompleteViewModelController().CreateViewModel(type, error, demoLinks, warnings, hasAccount, "setup", new TestCore());
        }

        [Fact]
        public void FinalPageTitles_FollowTheRunAndItsErrors()
        {
            // Modify with no error gives the success title, Install with warnings gives the plain
            // complete title, and any error on Repair gives the failed title; Unknown is expected
            // to fall back to the complete title.
            Assert.Equal(Resources.pageComplete_InstallationSuccessText, Complete(InstallType.Modify).Title);
            Assert.Equal(Resources.pageComplete_InstallationCompleteText, Complete(InstallType.Install, warnings: "warned").Title);
            Assert.Equal(Resources.pageComplete_InstallationFailed, Complete(InstallType.Repair, ProcessErrorType.Connection).Title);
            Assert.Equal(Resources.pageComplete_RemoveCompleteText, Complete(InstallType.Remove).Title);
            Assert.Equal(Resources.pageComplete_UpdateCompleteText, Complete(InstallType.Update).Title);
            Assert.Equal(Resources.pageComplete_RegisterCompleteText, Complete(InstallType.Register).Title);
            Assert.Equal(Resources.pageComplete_InstallationCompleteText, Complete(InstallType.Unknown).Title);
        }

        [Fact]
        public void FinalPageAnnotationsAndButtons_OnlyForACleanInstallOrModify()
        {
            // A clean Install with an account and no demos: registered annotation, support button
            // first with the registered hint, then get-started.
            PageCompleteViewModel registered = Complete(InstallType.Install);
            Assert.Equal(Resources.CompleteAnnotationRegisteredWithoutDemos, registered.Annotation);
            Assert.Equal(new[] { Resources.pageComplete_supportLinkRegister, Resources.ButtonGetStartedCaption }, registered.Buttons.Select(b => b.Caption));
            Assert.Equal(Resources.pageComplete_supportLinkRegisteredHint, registered.Buttons[0].Hint);

            // Two demos still give three buttons, and the last one runs the link of the last demo
            // listed.
            PageCompleteViewModel demos = Complete(InstallType.Modify, demos: new[] { "Other", "Components" });
            Assert.Equal(Resources.CompleteAnnotationRegisteredWithDemos, demos.Annotation);
            Assert.Equal("Components.exe", demos.Buttons.Last().Command);
            Assert.Equal(3, demos.Buttons.Count);
            // With no account, the trial annotation replaces the registered one.
            Assert.Equal(Resources.CompleteAnnotationTrialWithoutDemos, Complete(InstallType.Install, hasAccount: false).Annotation);

            // Remove keeps its uninstall message and shows no buttons, even with a LocalFile
            // error.
            PageCompleteViewModel removed = Complete(InstallType.Remove, ProcessErrorType.LocalFile);
            Assert.Equal(Resources.UninstallFinishMessage, removed.Annotation);
            Assert.False(removed.HasButtons);
            // Warnings remove the annotation and the buttons and set HasErrors.
            PageCompleteViewModel warned = Complete(InstallType.Install, warnings: "warned");
            Assert.Null(warned.Annotation);
            Assert.True(warned.HasErrors && !warned.HasButtons);
        }

        [Fact]
        public void Window_KeepsThePageStack()
        {
            // Plain strings are used as pages; Assert.Same later checks that the very same object
            // comes back.
            var window = new MainWindowViewModelController("Setup");
            object first = "first", second = "second", last = "last";

            window.ViewNextPage(first);
            // The first page is expected to use the Show animation, and a later forward page uses
            // Left.
            Assert.Equal(ShowPageAnimation.Show, window.MainWindowViewModel.CurrentAnimation);
            window.ViewNextPage(second);
            // The same page is pushed twice, yet one Back lands on first, so the repeat is not
            // stacked again; with only first left, Back is off.
            window.ViewNextPage(second);
            Assert.Equal(ShowPageAnimation.Left, window.MainWindowViewModel.CurrentAnimation);
            window.MainWindowViewModel.BackCommand.Execute(null);
            Assert.Same(first, window.CurrentPageViewModel);
            Assert.False(window.MainWindowViewModel.IsCanBack);

            window.ViewNextPage(second);
            // The true argument on the last page is expected to turn Back off even with earlier
            // pages stacked.
            window.ViewNextPage(last, true);
            Assert.False(window.MainWindowViewModel.IsCanBack);
        }

        [Fact]
        public void Window_KeepsTwoFrontPages_AndRestoresBackWhenTheyAreGone()
        {
            var window = new MainWindowViewModelController("Setup");
            window.ViewNextPage("first");
            window.ViewNextPage("second");
            // Opening a front page is expected to turn Back off while it shows.
            window.ViewFrontPage("error", ModalPageEscapeAction.ConfirmExit);
            Assert.False(window.MainWindowViewModel.IsCanBack);
            window.ViewFrontPage("final", ModalPageEscapeAction.Exit);
            // A third front page on top of two: after Cancel closes it, only "final" is left, so
            // the oldest one, "error", is not kept.
            window.ViewFrontPage("question", ModalPageEscapeAction.Close);

            // The top page's escape action is Close, so Cancel closes it and shows "final" with
            // its Exit action.
            window.MainWindowViewModel.CancelCommand.Execute(null);
            Assert.Equal("final", window.MainWindowViewModel.ModalPageViewModel);
            Assert.Equal(ModalPageEscapeAction.Exit, window.CurrentModalPageEscapeAction);
            window.HideFrontPage();

            // Once no front page remains, Back comes back and the escape action reads Close.
            Assert.False(window.MainWindowViewModel.IsModalPageVisible);
            Assert.True(window.MainWindowViewModel.IsCanBack);
            Assert.Equal(ModalPageEscapeAction.Close, window.CurrentModalPageEscapeAction);
        }
    }
}
