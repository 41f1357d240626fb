/*
 * One short test for each path through the wizard, driven through ApplicationController as the
 * host joins it: the user's clicks are the view models' commands, the engine's answers
 * ApplicationController's public calls.
 */
using System;
using System.Linq;
using System.Threading;
using InstallerUIEngine.Properties;
using InstallerWPFUI;
using Xunit;

namespace InstallerUIEngine.Tests
{
    /// <summary>
    /// Drives the whole wizard through Wizard, an ApplicationController over a TestCore. Each test
    /// sets the engine fields first, starts the wizard, then presses commands on the current page.
    /// Engine replies are simulated by calling the controller's ValidateLoginResult, SetProgress,
    /// Finish and RiseProcessError. The test checks progress by page type through PageIs and
    /// FrontPageIs, and checks what reached the engine through the exact sequence in core.Calls.
    /// FreshInstall is the base for most tests.
    /// </summary>
    public class WizardPathTests
    {
        /// <summary>
        /// Two unregistered products with different licences, sort index 0, not installed, and the
        /// install state NotInstalled.
        /// </summary>
        static TestCore FreshInstall()
        {
            TestCore core = new TestCore();
            core.AddProduct("Grid", "Standard");
            core.AddProduct("Charts", "Charts Licence");
            return core;
        }

        /// <summary>
        /// Each row sets one engine field: InstalledCurrent leads to the modify page, InstalledOld
        /// to update, Combined to the start page with both choices, Combined plus a link to the
        /// newer-installer message, and RegistrationOnly to login.
        /// </summary>
        [Theory]
        [InlineData("fresh", typeof(PageStartInstallSingleViewModel))]
        [InlineData("modify", typeof(PageModifyViewModel))]
        [InlineData("update", typeof(PageStartInstallUpdateViewModel))]
        [InlineData("combined", typeof(PageStartInstallViewModel))]
        [InlineData("newer web installer", typeof(PageMessageViewModel))]
        [InlineData("registration only", typeof(PageLoginViewModel))]
        public void Start_FirstPageFollowsTheEngine(string run, Type firstPage)
        {
            TestCore core = FreshInstall();
            if (run == "modify") core.State = InstallState.InstalledCurrent;
            if (run == "update") core.State = InstallState.InstalledOld;
            if (run == "combined" || run == "newer web installer") core.Combined = true;
            if (run == "newer web installer") core.UpdateWebInstallerLink = "https://example.com/web";
            if (run == "registration only") core.RegistrationOnly = true;

            Wizard wizard = Wizard.Start(core);

            Assert.IsType(firstPage, wizard.Page);
            if (run == "fresh")
            {
                var page = (PageStartInstallSingleViewModel)wizard.Page;
                Assert.Equal("Example Suite", page.Title);
                // The version is expected with a "v" prefix.
                Assert.Equal("v21.2.5", page.Version);
            }
            if (run == "registration only")
                Assert.True(((PageLoginViewModel)wizard.Page).CanSkipLogin);
        }

        [Fact]
        public void RegisteredInstall_StopsAtTheRefusedLogin_AndSkipGoesOnAsTrial()
        {
            TestCore core = FreshInstall();
            // An incompatible name puts its page between the start page and login.
            core.IncompatibleNames = new[] { "Studio 2010" };
            Wizard wizard = Wizard.Start(core);

            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallRegisteredCommand);
            var incompatible = wizard.PageIs<PageIncompatibleVisualStudioViewModel>();
            Assert.Equal("Studio 2010", incompatible.Name);
            Wizard.Press(incompatible.NextCommand);

            var login = wizard.PageIs<PageLoginViewModel>();
            login.Email.Value = "user@example.com";
            wizard.PasswordBox.Password = "secret";
            Wizard.Press(login.NextCommand);
            // With no server answer, the page stays, shows the connection text and offers offline
            // registration.
            wizard.ValidateLoginResult(LoginResult.ServerNotResponse);
            Assert.Same(login, wizard.Page);
            Assert.Equal(Resources.pageLogin_ConnectionErrorTryAgainText, login.ErrorMessage.Text);
            Assert.True(login.IsRegisterOfflineVisible);

            Wizard.Press(login.SkipCommand);
            Assert.All(wizard.PageIs<ChooseProductsCardsViewModel>().Products.Cast<ProductItemView>(), p => Assert.True(p.IsTrial));
            // Skipping resets the login with empty values before the product request, so the
            // sequence is the entered login, one validation, the reset, then the cards request.
            Assert.Equal(new[] { "SetLogin user@example.com secret", "ValidateLogin", "SetLogin  ", "GetProducts False" }, core.Calls);
        }

        [Fact]
        public void TrialInstall_ChoosesTrialProductsAndInstallsWithoutValidation()
        {
            TestCore core = FreshInstall();
            core.Combined = true;
            Wizard wizard = Wizard.Start(core);

            // The trial choice from the combined start leads to cards with every product trial and
            // checked.
            Wizard.Press(wizard.PageIs<PageStartInstallViewModel>().InstallTrialCommand);
            var products = wizard.PageIs<ChooseProductsCardsViewModel>();
            Assert.All(products.Products.Cast<ProductItemView>(), p => Assert.True(p.IsTrial && p.IsChecked));
            Wizard.Press(products.NextCommand);
            var destination = wizard.PageIs<PageDestinationViewModel>();
            // On this path the licences are shown on the destination page itself, one per licence,
            // in product order.
            Assert.Equal(new[] { "Standard", "Charts Licence" }, destination.Eulas.Select(e => e.EulaComponent.Name));
            Wizard.Press(destination.AcceptCommand);

            wizard.PageIs<PageProcessViewModel>();
            // Products and the Demos option go out on Next; the destination, type and Install go
            // out on accept, and no ValidateBeforeInstall appears.
            Assert.Equal(new[] { "GetProducts False", "SetProducts Grid,Charts|Demos", "SetDestination /tmp/Example",
                "SetInstallType Install", "Install" }, core.Calls);
        }

        [Fact]
        public void Login_SendsCredentialsOnceWhileValidating_AndShowsTheRefusal()
        {
            Wizard wizard = Wizard.Start(FreshInstall());
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallRegisteredCommand);
            var login = wizard.PageIs<PageLoginViewModel>();
            Assert.True(login.CanSkipLogin);

            // The second Next, run while the first is still waiting, sends nothing more to the
            // engine.
            login.NextCommand.Execute(null);
            login.NextCommand.Execute(null);
            Assert.Single(wizard.Core.Calls, "ValidateLogin");
            Assert.True(login.IsValidating);

            // InvalidCredentials keeps the page, marks the password invalid, ends validation and
            // hides offline registration.
            wizard.ValidateLoginResult(LoginResult.InvalidCredentials);
            Assert.Same(login, wizard.Page);
            Assert.True(login.ErrorMessageVisible);
            Assert.Equal(Resources.loginErrorInvalidCredentials, login.ErrorMessage.Text);
            Assert.False(login.IsPasswordValid);
            Assert.False(login.IsValidating);
            Assert.False(login.IsRegisterOfflineVisible);
            // Run without Press, so CanExecute is not checked; the repeat sends a second
            // validation.
            login.NextCommand.Execute(null);
            Assert.Equal(2, wizard.Core.Calls.Count(c => c == "ValidateLogin"));
        }

        [Fact]
        public void OfflineRegistration_RefusedCodeKeepsThePage_SkipGoesOn()
        {
            Wizard wizard = Wizard.Start(FreshInstall());
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallRegisteredCommand);
            var login = wizard.PageIs<PageLoginViewModel>();
            Wizard.Press(login.NextCommand);
            wizard.ValidateLoginResult(LoginResult.ServerNotResponse);
            // Offline registration is offered only after the ServerNotResponse answer.
            Wizard.Press(login.RegisterOfflineCommand);

            var register = wizard.PageIs<PageRegisterManuallyViewModel>();
            Assert.Equal("Send this key: 42", register.RegistrationInfo);
            // The buttons swap with the code field: an empty code offers skip, a typed code offers
            // register.
            Assert.True(register.SkipRegisterButtonVisible && !register.RegisterButtonVisible);
            register.RegistrationCode.Value = "CODE-1";
            Assert.True(register.RegisterButtonVisible && !register.SkipRegisterButtonVisible);
            Wizard.Press(register.RegisterCommand);
            Assert.Contains("ValidateRegistrationCode CODE-1", wizard.Core.Calls);
            // The refused code marks the field invalid and the page stays.
            Assert.False(register.RegistrationCode.IsValid);
            Assert.Same(register, wizard.Page);

            // The code is cleared so that skip is the button offered, as the swap above shows.
            register.RegistrationCode.Value = string.Empty;
            Wizard.Press(register.SkipRegistrationCommand);
            Assert.All(wizard.PageIs<ChooseProductsCardsViewModel>().Products.Cast<ProductItemView>(), p => Assert.True(p.IsTrial));
            // The empty login reset sits just before the final entry.
            Assert.Equal("SetLogin  ", wizard.Core.Calls[wizard.Core.Calls.Count - 2]);
        }

        [Fact]
        public void ProductCards_AsTrial_CheckFollowsParents_HoverShowsPopup_NextHandsTheSetOn()
        {
            // ShowList is set, yet the trial path is expected to ask with false and show cards.
            TestCore core = new TestCore { ShowList = true };
            // Suite is the parent of Grid and Charts; Maps has sort index 30 and is unchecked by
            // default.
            core.AddProduct("Suite", "Standard", 10).Childs = new[] { "Grid", "Charts" };
            core.AddProduct("Grid", "Standard", 11);
            core.AddProduct("Charts", "Standard", 12);
            core.AddProduct("Docs", "Trial", 20);
            core.AddProduct("Maps", "Trial", 30, true);
            Wizard wizard = Wizard.Start(core);
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallTrialCommand);

            var page = wizard.PageIs<ChooseProductsCardsViewModel>();
            Assert.Contains("GetProducts False", core.Calls);
            var items = page.Products.OfType<ProductItemView>().ToDictionary(p => p.Name);
            Assert.True(items["Suite"].IsChecked && items["Grid"].IsChecked && items["Docs"].IsChecked && !items["Maps"].IsChecked);
            // With no product registered, no trial marks and no mixed batches are shown.
            Assert.False(page.HasTrialAndRegistered || items["Maps"].IsShowTrial);

            items["Suite"].IsChecked = false;
            Assert.False(items["Grid"].IsChecked || items["Charts"].IsChecked);
            items["Suite"].IsChecked = true;
            Assert.True(items["Grid"].IsChecked && items["Charts"].IsChecked);

            // Hovering shows a popup titled with the product's name; hovering over nothing stops
            // it. The last two popup calls are compared.
            page.HoveredProduct = items["Maps"];
            page.HoveredProduct = null;
            Assert.Equal(new[] { "Show Maps", "Stop" }, wizard.Popup.Calls.Skip(wizard.Popup.Calls.Count - 2));

            Wizard.Press(page.NextCommand);
            // Maps stays out, and the default Demos option goes along.
            Assert.Contains("SetProducts Suite,Grid,Charts,Docs|Demos", core.Calls);
        }

        [Fact]
        public void SingleProduct_SkipsTheChoiceWithDefaultAdvancedOptions()
        {
            // With a single product the choice page is skipped; both demo and source options are
            // checked by default here, so both are sent.
            TestCore core = new TestCore { Combined = true, SourcesChecked = true };
            core.AddProduct("Grid", "Standard");
            Wizard wizard = Wizard.Start(core);

            Wizard.Press(wizard.PageIs<PageStartInstallViewModel>().InstallTrialCommand);

            Assert.Equal("Standard", wizard.PageIs<PageDestinationViewModel>().SelectedEula.Name);
            Assert.Contains("SetProducts Grid|Demos,Sources", core.Calls);
        }

        [Fact]
        public void Destination_ChecksThePathAndHandsTheFolderOn()
        {
            TestCore core = FreshInstall();
            // A relative start path makes the validator fail at once, so accepting keeps the page.
            core.Destination = "relative";
            Wizard wizard = Wizard.Start(core);
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallTrialCommand);
            Wizard.Press(wizard.PageIs<ChooseProductsCardsViewModel>().NextCommand);
            var destination = wizard.PageIs<PageDestinationViewModel>();
            Assert.False(destination.DestinationValidator.IsValid);

            Wizard.Press(destination.AcceptCommand);
            Assert.Same(destination, wizard.Page);
            // A path with a space is accepted.
            destination.DestinationPath = "/opt/Example Components";
            Wizard.Press(destination.AcceptCommand);

            Assert.True(destination.DestinationValidator.IsValid);
            Assert.Contains("SetDestination /opt/Example Components", core.Calls);
            wizard.PageIs<PageProcessViewModel>();
        }

        [Fact]
        public void Licences_ListEachChosenLicenceOnce_SelectAndAccept()
        {
            TestCore core = FreshInstall();
            // Maps shares "Standard" and Docs has none, so the page is expected to list each
            // licence once.
            core.AddProduct("Maps", "Standard");
            core.AddProduct("Docs");
            core.Products.ForEach(p => p.IsInstalled = true);
            core.State = InstallState.InstalledCurrent;
            Wizard wizard = Wizard.Start(core);
            Wizard.Press(wizard.PageIs<PageModifyViewModel>().ModifyCommand);
            Wizard.Press(wizard.PageIs<ChooseProductsCardsViewModel>().NextCommand);

            var eula = wizard.PageIs<PageEulaViewModel>();
            Assert.Equal(new[] { "Standard", "Charts Licence" }, eula.Eulas.Select(e => e.EulaComponent.Name));
            Assert.Equal("Standard", eula.SelectedEula.Name);
            // Selecting one licence clears the selection of the other.
            eula.Eulas[1].IsSelected = true;
            Assert.Equal("Charts Licence", eula.SelectedEula.Name);
            Assert.False(eula.Eulas[0].IsSelected);

            Wizard.Press(eula.AcceptCommand);
            // Accept sends the Modify type, then Install.
            Assert.Equal(new[] { "SetInstallType Modify", "Install" }, core.Calls.Skip(core.Calls.Count - 2));
        }

        [Fact]
        public void PreInstallChecks_LowMemoryNotice_ThenBlockingProcessesUntilClosed()
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            // A plain SynchronizationContext means that work posted to the current context runs on
            // thread-pool threads instead of needing a dispatcher; the saved context is restored
            // in finally.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                TestCore core = FreshInstall();
                // The low-memory notice comes first, then the blocking processes.
                core.FewMemory = "2";
                core.Availability = InstallAvailability.PreventProcesses;
                core.BlockingProcesses = new[] { "editor", "viewer" };
                Wizard wizard = Wizard.Start(core);
                Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallTrialCommand);
                Wizard.Press(wizard.PageIs<ChooseProductsCardsViewModel>().NextCommand);
                Wizard.Press(wizard.PageIs<PageDestinationViewModel>().AcceptCommand);

                var notice = wizard.PageIs<PageMessageViewModel>();
                Assert.Equal(string.Format(Resources.message_FewMemoryFormat, "2"), notice.Message.Text);
                Wizard.Press(notice.CloseCommand);

                var processes = wizard.PageIs<PageActiveProcessesViewModel>();
                // Process names are joined with newlines.
                Assert.Equal("editor" + Environment.NewLine + "viewer", processes.ActiveProcesses);
                Assert.False(wizard.MainWindowViewModel.IsCanBack);
                // The list is shortened before Continue; the re-check runs while IsLoading is
                // true, for up to five seconds, and the page stays with the new list because the
                // availability still blocks.
                core.BlockingProcesses = new[] { "viewer" };
                Wizard.Press(processes.ContinueCommand);
                Assert.True(processes.IsLoading);
                Assert.True(SpinWait.SpinUntil(() => !processes.IsLoading, 5000));
                Assert.Equal("viewer", processes.ActiveProcesses);
                Assert.Same(processes, wizard.Page);

                // With availability OK, Continue goes on to the process page, and Install is the
                // last call.
                core.Availability = InstallAvailability.OK;
                Wizard.Press(processes.ContinueCommand);
                wizard.PageIs<PageProcessViewModel>();
                Assert.Equal("Install", core.Calls.Last());
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        [Fact]
        public void Progress_ShowsBothBars_AndAbortAsksToExit()
        {
            TestCore core = FreshInstall();
            // The web download makes both progress bars apply.
            core.DownloadFromWeb = true;
            Wizard wizard = Wizard.Start(core);
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallTrialCommand);
            Wizard.Press(wizard.PageIs<ChooseProductsCardsViewModel>().NextCommand);
            Wizard.Press(wizard.PageIs<PageDestinationViewModel>().AcceptCommand);

            var progress = wizard.PageIs<PageProcessViewModel>();
            Assert.False(wizard.MainWindowViewModel.IsCloseVisible);
            Assert.Equal(Resources.pageProcess_InstallProcessText, progress.InstallProgress.Title);
            // A download at 100 of 100 is expected to show the completion text; the install bar
            // takes 10 as its maximum.
            wizard.SetProgress(ProgressAction.Download, 100, 100);
            wizard.SetProgress(ProgressAction.Install, 3, 10);
            Assert.Equal(100, progress.DownloadProgress.Value);
            Assert.Equal(Resources.pageInstallProcess_ProgressCompleteText, progress.DownloadInfo);
            Assert.Equal(10, progress.InstallProgress.MaxValue);

            // Abort opens the exit question as a front page, and Yes ends with Finish recorded.
            Wizard.Press(progress.AbortCommand);
            var question = wizard.FrontPageIs<PageQuestionViewModel>();
            Assert.Equal(Resources.message_AskExit, question.Message);
            Wizard.Press(question.YesCommand);
            Assert.Equal("Finish", core.Calls.Last());
        }

        [Fact]
        public void FinalPage_OffersSupportStartAndDemo_AndFinishEndsTheEngine()
        {
            TestCore core = FreshInstall();
            // One demo gives the single-demo caption.
            core.DemoNames = new[] { "Components" };
            core.DemoLinks = new[] { "demos.exe" };
            Wizard wizard = Wizard.Start(core);
            Wizard.Press(wizard.PageIs<PageStartInstallSingleViewModel>().InstallTrialCommand);
            Wizard.Press(wizard.PageIs<ChooseProductsCardsViewModel>().NextCommand);
            Wizard.Press(wizard.PageIs<PageDestinationViewModel>().AcceptCommand);
            // The engine-side Finish shows the complete page as a front page.
            wizard.Finish();

            var complete = wizard.FrontPageIs<PageCompleteViewModel>();
            Assert.Equal(Resources.pageComplete_InstallationSuccessText, complete.Title);
            Assert.Equal(Resources.CompleteAnnotationTrialWithDemos, complete.Annotation);
            Assert.Equal(new[] { Resources.pageComplete_supportLinkTrial, Resources.ButtonGetStartedCaption, Resources.ButtonDemoSingleCaption },
                complete.Buttons.Select(b => b.Caption));
            // The commands are the support URL resource, the core's get-started link and the demo
            // link.
            Assert.Equal(new[] { Resources.pageComplete_supportLinkURL, "https://example.com/start", "demos.exe" }, complete.Buttons.Select(b => b.Command));
            Assert.Equal("Example Suite", complete.InstallerName);

            // FinishCommand closes the wizard, and Wizard's OnClose handler calls the engine's
            // Finish.
            Wizard.Press(complete.FinishCommand);
            Assert.Equal("Finish", core.Calls.Last());
        }

        [Fact]
        public void ProcessErrors_AreAnsweredToTheEngine()
        {
            Wizard wizard = Wizard.Start(FreshInstall());

            // A connection error shows the download error page; Retry answers Continue and closes
            // it, and Exit answers Abort.
            wizard.RiseProcessError(ProcessErrorType.Connection);
            var download = wizard.FrontPageIs<PageDownloadErrorViewModel>();
            Assert.Equal("https://example.com/offline", download.OfflineInstallerLink);
            Wizard.Press(download.RetryCommand);
            Assert.Null(wizard.FrontPage);
            wizard.RiseProcessError(ProcessErrorType.Connection);
            Wizard.Press(wizard.FrontPageIs<PageDownloadErrorViewModel>().ExitCommand);

            // A local file error asks a question; Yes answers Continue and No answers Abort.
            wizard.RiseProcessError(ProcessErrorType.LocalFile);
            var question = wizard.FrontPageIs<PageQuestionViewModel>();
            Assert.Equal(Resources.processErrorLocalFileAccessError, question.Message);
            Wizard.Press(question.YesCommand);
            wizard.RiseProcessError(ProcessErrorType.LocalFile);
            Wizard.Press(wizard.FrontPageIs<PageQuestionViewModel>().NoCommand);

            Assert.Equal(new[] { "RiseProcessErrorResult Continue", "RiseProcessErrorResult Abort",
                "RiseProcessErrorResult Continue", "RiseProcessErrorResult Abort" }, wizard.Core.Calls);
        }

        [Fact]
        public void ModifyPage_ModifiesWithoutLogin_RegisterMeetsTheRefusal_RepairsAndRemoves()
        {
            TestCore core = FreshInstall();
            core.State = InstallState.InstalledCurrent;
            // With CanInstallRegistered set, the modify page also offers Register, and Modify goes
            // to cards without a login.
            core.CanInstallRegistered = true;
            Wizard modify = Wizard.Start(core);
            var page = modify.PageIs<PageModifyViewModel>();
            Assert.True(page.CanModify && page.CanRepair && page.CanRegister);
            Wizard.Press(page.ModifyCommand);
            modify.PageIs<ChooseProductsCardsViewModel>();

            // Each Start builds a new controller with its own window over the same core, and
            // core.Calls keeps growing across them.
            Wizard register = Wizard.Start(core);
            Wizard.Press(register.PageIs<PageModifyViewModel>().RegisterCommand);
            var login = register.PageIs<PageLoginViewModel>();
            Assert.Equal(string.Empty, login.Email.Value);
            // Registering from the modify page starts with an empty email and allows no skip;
            // NoLicenses keeps the login page.
            Assert.False(login.CanSkipLogin);
            Wizard.Press(login.NextCommand);
            register.ValidateLoginResult(LoginResult.NoLicenses);
            Assert.Same(login, register.Page);
            Assert.Equal(Resources.loginErrorNoLicenses, login.ErrorMessage.Text);

            // Calls are cleared here so that the checks below see only the repair and remove runs.
            core.Calls.Clear();
            Wizard repair = Wizard.Start(core);
            Wizard.Press(repair.PageIs<PageModifyViewModel>().RepairCommand);
            Assert.Equal(Resources.message_AskRepairInstallation, repair.FrontPageIs<PageQuestionViewModel>().Message);
            // No closes the question and sends nothing to the engine.
            Wizard.Press(repair.FrontPageIs<PageQuestionViewModel>().NoCommand);
            Assert.Null(repair.FrontPage);
            Assert.Empty(core.Calls);
            Wizard.Press(repair.PageIs<PageModifyViewModel>().RemoveCommand);
            Assert.Equal(Resources.message_AskRemoveInstallation, repair.FrontPageIs<PageQuestionViewModel>().Message);
            // Yes on removal sends the Remove type, then Install, and the process page shows the
            // removal title.
            Wizard.Press(repair.FrontPageIs<PageQuestionViewModel>().YesCommand);
            Assert.Equal(new[] { "SetInstallType Remove", "Install" }, core.Calls);
            Assert.Equal(Resources.pageProcess_RemoveProcessText, repair.PageIs<PageProcessViewModel>().InstallProgress.Title);
        }

        [Fact]
        public void Update_ShowsToolboxProblem_ThenAllLicences_ThenInstalls()
        {
            TestCore core = FreshInstall();
            core.State = InstallState.InstalledOld;
            // A toolbox problem puts its message between the update start and the licence page.
            core.ToolboxProblems = true;
            Wizard wizard = Wizard.Start(core);

            var update = wizard.PageIs<PageStartInstallUpdateViewModel>();
            Assert.Equal("v21.2.5", update.Version);
            Assert.Equal("https://example.com/new", update.WhatsNewLink);
            Wizard.Press(update.InstallUpdateCommand);
            var toolbox = wizard.PageIs<PageMessageViewModel>();
            Assert.Equal(Resources.toolboxProblemMessage, toolbox.Message.Text);
            Wizard.Press(toolbox.CloseCommand);
            var eula = wizard.PageIs<PageEulaViewModel>();
            Assert.Equal(2, eula.Eulas.Count);
            Wizard.Press(eula.AcceptCommand);

            // The update path records only these two calls.
            Assert.Equal(new[] { "SetInstallType Update", "Install" }, core.Calls);
            Assert.Equal(Resources.pageProcess_UpdateProcessText, wizard.PageIs<PageProcessViewModel>().InstallProgress.Title);
        }

        [Fact]
        public void NewerWebInstaller_DownloadOpensTheLink_ExitCloses()
        {
            TestCore core = FreshInstall();
            core.Combined = true;
            core.UpdateWebInstallerLink = "https://example.com/web";
            Wizard wizard = Wizard.Start(core);

            var message = wizard.PageIs<PageMessageViewModel>();
            Assert.Equal(Resources.messageNewVersionWebInstallerAvailable, message.Message.Text);
            // The action opens the link through ProcessStart, which Wizard records in Started, and
            // Close then finishes the engine with no other call.
            Wizard.Press(message.ActionCommand);
            Assert.Equal(new[] { "https://example.com/web" }, wizard.Started);
            Wizard.Press(message.CloseCommand);
            Assert.Equal(new[] { "Finish" }, core.Calls);
        }

        [Fact]
        public void Window_BackCloseAndEscape()
        {
            TestCore core = FreshInstall();
            Wizard wizard = Wizard.Start(core);
            MainWindowViewModel window = wizard.MainWindowViewModel;
            var start = wizard.PageIs<PageStartInstallSingleViewModel>();
            Assert.False(window.IsCanBack);
            Wizard.Press(start.InstallTrialCommand);
            Assert.True(window.IsCanBack);
            // Back from cards returns to the start page with the Right animation.
            Wizard.Press(window.BackCommand);
            Assert.Same(start, wizard.Page);
            Assert.Equal(ShowPageAnimation.Right, window.CurrentAnimation);

            // Cancel on a page asks to exit; Cancel again closes the question.
            Wizard.Press(window.CancelCommand);
            Assert.Equal(Resources.message_AskExit, wizard.FrontPageIs<PageQuestionViewModel>().Message);
            Wizard.Press(window.CancelCommand);
            Assert.Null(wizard.FrontPage);

            wizard.RiseProcessError(ProcessErrorType.LocalFile);
            var error = wizard.FrontPage;
            // Cancel over an error page asks to exit, and No returns to the same error page.
            Wizard.Press(window.CancelCommand);
            Wizard.Press(wizard.FrontPageIs<PageQuestionViewModel>().NoCommand);
            Assert.Same(error, wizard.FrontPage);
            // Two presses of Close end with Finish recorded.
            Wizard.Press(window.CloseCommand);
            Wizard.Press(window.CloseCommand);
            Assert.Equal("Finish", core.Calls.Last());

            Wizard final = Wizard.Start(core);
            core.Calls.Clear();
            final.Finish();
            // On the complete page, Cancel finishes at once with a single call and no question,
            // and the complete page stays.
            Wizard.Press(final.MainWindowViewModel.CancelCommand);
            Assert.Equal(new[] { "Finish" }, core.Calls);
            final.FrontPageIs<PageCompleteViewModel>();
        }
    }
}
