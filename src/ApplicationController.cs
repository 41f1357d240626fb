/*
 * Decides which wizard page to show and what each page's buttons lead to, moving the user from the
 * first page through login, product choice, licence or destination, pre-install checks and
 * progress to the final page. The constructor reads the install state from the core service and
 * opens the first page. Every later page is opened from event handlers attached to the view model
 * just created, so control passes from page to page through these callbacks. The shared fields
 * installWay, isLoggedIn and installedState steer each branch. viewModelControllerCollection maps
 * a shown view model back to its controller, so results pushed in from outside (login result,
 * progress) reach the page on screen. Confirmations and error pages are laid over the current page
 * as front pages through mainWindowController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace InstallerWPFUI {
    public class ApplicationController : IApplicationController {
        /// <summary>
        /// Raised when the main window controller reports that it closed; the constructor forwards
        /// that event here.
        /// </summary>
        public EventHandler OnClose;
        MainWindowViewModelController mainWindowController;

        public MainWindowViewModel MainWindowViewModel { get { return mainWindowController.MainWindowViewModel; } }
        ITransferToCore coreService;
        bool isUniversalTrial;
        bool isLoggedIn;
        InstallState installedState;
        /// <summary>
        /// Stays Unknown until a page choice or the registration-only start sets it. It decides
        /// whether login can be skipped, whether the core's pre-install validation runs, and what
        /// the final page is told.
        /// </summary>
        InstallType installWay = InstallType.Unknown;
        bool isRegisteredInstallation;
        string installationVersion;
        string installationCaption;
        IPopupProcessor popupProcessor;
        bool hasToolboxProblems;
        /// <summary>
        /// Keys are page view models and values are the controllers that built them. Callbacks that
        /// only know the current page (ValidateLoginResult, SetProgress, the process list refresh)
        /// use it to find that page's controller.
        /// </summary>
        Dictionary<object, object> viewModelControllerCollection = new Dictionary<object, object>();
        IPasswordProvider passwordProvider;

        /// <summary>
        /// True from the moment a login check is sent until ValidateLoginResult clears it; while it
        /// is true, further Next clicks on the login page are ignored.
        /// </summary>
        bool isValidatingLogin;
        object validateLockObject = new object();
        PageProcessViewModelController pageProcessViewModelController;

        /// <summary>
        /// Last error passed to RiseProcessError; ShowComplete hands it to the final page and lets
        /// it block the demo list.
        /// </summary>
        ProcessErrorType processError;

        /// <summary>
        /// Order matters here: the caption must be read before the main window is built with it,
        /// and the install state and registration status must be known before the first page is
        /// chosen.
        /// </summary>
        public ApplicationController(ITransferToCore coreService, IPopupProcessor popupProcessor, IPasswordProvider passwordProvider) {
            this.popupProcessor = popupProcessor;
            this.passwordProvider = passwordProvider;
            this.coreService = coreService;
            this.installationCaption = coreService.GetInstallationCaption();
            mainWindowController = new MainWindowViewModelController(installationCaption, IsWindows11());
            mainWindowController.OnClose += (s, e) => {
                if (OnClose != null) OnClose(s, e);
            };
            // Any change to the window's IsCloseVisible property stops whatever the popup
            // processor is showing.
            mainWindowController.MainWindowViewModel.PropertyChanged += (s, e) => {
                if (e.PropertyName == "IsCloseVisible")
                    popupProcessor.PopupStopShow();
            };
            this.isUniversalTrial = coreService.IsCombinedInstallation();
            this.installedState = coreService.GetInstallState();
            // Only a non-combined, already installed product can count as registered; because &&
            // short-circuits, a combined installer or a fresh install starts logged out and
            // IsRegistered is not even called.
            this.isRegisteredInstallation = this.isLoggedIn = !isUniversalTrial && installedState != InstallState.NotInstalled && coreService.IsRegistered();


            // A registration-only run skips every version and install-state check and opens login
            // directly, with installWay set to Register so the Skip option is offered.
            if (coreService.IsRegistrationOnly()) {
                installWay = InstallType.Register;
                ViewPageLogin();
                return;
            }
            // A combined installer that has a newer web installer link shows only the download
            // page and goes no further.
            if (isUniversalTrial) {
                string updateWebInstallerLink = coreService.GetUpdateWebInstallerLink();
                if (!String.IsNullOrEmpty(updateWebInstallerLink)) {
                    this.ViewNewVersionInstallation(updateWebInstallerLink);
                    return;
                }
            }
            // Toolbox problems are only checked when something is already installed; on a fresh
            // install the flag stays false.
            if (installedState != InstallState.NotInstalled) hasToolboxProblems = coreService.HasToolboxProblems();
            installationVersion = coreService.GetVersion();
            if (isUniversalTrial) {
                ViewInstall(true);
                return;
            }
            // An install state outside these three cases opens no page.
            switch (installedState) {
                case InstallState.InstalledCurrent:
                    ViewPageModify(installationVersion, installationCaption, false);
                    break;
                case InstallState.NotInstalled:
                    ViewInstall(false);
                    break;
                case InstallState.InstalledOld:
                    ViewUpdate();
                    break;
            }
        }

        /// <summary>
        /// Reads CurrentBuild from the registry and treats builds of 22000 and above as Windows 11,
        /// e.g. "22631" gives true and "19045" gives false. A missing key, a missing or non-numeric
        /// value, or any exception gives false. Being virtual, it can be overridden.
        /// </summary>
        protected virtual bool IsWindows11() {
            try {
                RegistryKey windowsNTKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                if(windowsNTKey != null) {
                    string currentBuildStr = (string)windowsNTKey.GetValue("CurrentBuild");
                    windowsNTKey.Dispose();
                    int currentBuildInt = 0;
                    if(currentBuildStr != null && Int32.TryParse(currentBuildStr, out currentBuildInt)) {
                        return currentBuildInt >= 22000;
                    }
                }
            } catch { }
            return false;
        }
        void ViewUpdate() {
            PageStartInstallController controller = new PageStartInstallController();
            PageStartInstallUpdateViewModel viewModel = controller.GetUpdateViewModel(installationCaption, installationVersion, coreService.GetWhatsNewLink());
            viewModel.OnInstallUpdate += (s, e) => {
                pageUpdate_onUpdateClick();
            };
            mainWindowController.ViewNextPage(viewModel);
        }

        /// <summary>
        /// Update path: marks the run as an update, shows the toolbox problem page first when
        /// needed, then the licence page for all products (a null product set).
        /// </summary>
        void pageUpdate_onUpdateClick() {
            installWay = InstallType.Update;
            if (hasToolboxProblems) {
                this.ViewPageToolboxProblems(() => {
                    ViewPageEula(new ProductsCollector(coreService), null);
                });
                return;
            }
            ViewPageEula(new ProductsCollector(coreService), null);
        }

        void ViewPageToolboxProblems(Action next) {
            var controller = new PageMessageViewModelController(InstallerUIEngine.Properties.Resources.toolboxProblemMessage, "http://support.example/Support/Center/p/KA18581.aspx", string.Empty, CloseButtonType.Next, true);
            controller.ViewModel.OnClose += (s, e) => {
                next();
            };
            mainWindowController.ViewNextPage(controller.ViewModel);
        }

        /// <summary>
        /// The licences listed depend on both the chosen product set and whether the user is logged
        /// in.
        /// </summary>
        void ViewPageEula(ProductsCollector productsCollector, ProductsSet productsSet = null) {
            List<EulaComponent> eulas = productsCollector.GetEulas(productsSet, isLoggedIn);
            ViewPageEula(eulas);
        }
        void ViewPageEula(List<EulaComponent> eulas) {
            PageEulaViewModel viewModel = new PageEulaViewModelController().GetViewModel(eulas);
            viewModel.OnAccept += (s, e) => {
                pageEula_onInstallClick();
            };
            mainWindowController.ViewNextPage(viewModel);
        }

        void pageEula_onInstallClick() {
            TryValidateBeforeInstall();
        }
        /// <summary>
        /// Only a logged-in fresh install asks the core to validate, marking the customer
        /// experience page as validating if it is current. Every other path calls
        /// ValidateBeforeInstallFinish directly, which clears that mark and continues.
        /// </summary>
        void TryValidateBeforeInstall() {
            if(isLoggedIn && installWay == InstallType.Install) {
                PageCustomerExperienceViewModel model = mainWindowController.CurrentPageViewModel as PageCustomerExperienceViewModel;
                if(model != null) model.IsValidating = true;
                coreService.ValidateBeforeInstall();
            } else {
                ValidateBeforeInstallFinish();
            }
        }
        void ViewPageCustomerExperience(Action<bool> onContinue) {
            PageCustomerExperienceViewModel viewModel = new PageCustomerExperienceViewModel();
            viewModel.OnNext += (s, e) => {
                onContinue(viewModel.IsSendYes);
            };
            mainWindowController.ViewNextPage(viewModel);
        }

        /// <summary>
        /// The parameter hides the field of the same name. Only a PageStartInstallViewModel gets
        /// the handlers: the registered choice goes through login, while the trial choice clears
        /// isLoggedIn and goes to product choice.
        /// </summary>
        void ViewInstall(bool isUniversalTrial) {
            PageStartInstallController controller = new PageStartInstallController();
            PageStartInstallViewModelBase viewModel;
            if (isUniversalTrial)
                viewModel = controller.GetViewUniversalTrialModel();
            else
                viewModel = controller.GetViewSingleModel(installationCaption, coreService.GetInstallationAnnotation(), installationVersion);
            PageStartInstallViewModel startInstallViewModel = viewModel as PageStartInstallViewModel;
            if (startInstallViewModel != null) {
                startInstallViewModel.OnInstallRegistered += (s, e) => {
                    InstallModify(true);
                };
                startInstallViewModel.OnInstallTrial += (s, e) => {
                    isLoggedIn = false;
                    InstallModify(false);
                };
            }
            mainWindowController.ViewNextPage(viewModel);
        }
        void ViewPageLogin() {
            // Skip is offered for install, update and registration runs; it is hidden in modify
            // runs and while no path is chosen. For example, Modify and Unknown give false,
            // Register gives true.
            bool canSkipLogin = installWay != InstallType.Unknown && installWay != InstallType.Modify;
            PageLoginViewModelController pageLoginController = new PageLoginViewModelController(passwordProvider, canSkipLogin);
            // Registered so ValidateLoginResult can find this controller from the page on screen.
            viewModelControllerCollection[pageLoginController.ViewModel] = pageLoginController;
            PageLoginViewModel viewModel = pageLoginController.ViewModel;
            viewModel.OnNext += (s, e) => {
                LoginValidate(pageLoginController);
            };
            // Skipping clears the stored login and continues as not logged in.
            viewModel.OnSkip += (s, e) => {
                isLoggedIn = false;
                coreService.SetLogin(string.Empty, string.Empty);
                ViewPageChooseProducts();
            };
            viewModel.OnRegisterOffline += (s, e) => {
                ViewRegisterOfflinePage(canSkipLogin);
            };
            string email = string.Empty;
            string password = string.Empty;
            // Only a registered installation pre-fills the saved e-mail and password; otherwise
            // both fields start empty.
            if (isRegisteredInstallation) coreService.GetLogin(out email, out password);
            pageLoginController.SetLogin(email, password);
            // Drops the local reference to the password once the page controller has it.
            password = null;
            mainWindowController.ViewNextPage(viewModel);
        }

        /// <summary>
        /// A valid registration code counts as a successful login; an invalid one only marks the
        /// field as invalid and the page stays open.
        /// </summary>
        void ViewRegisterOfflinePage(bool canSkipLogin) {
            var controller = new PageRegisterManuallyViewModelController(coreService.GetRegistrationInformation(), canSkipLogin);
            var viewModel = controller.GetViewModel();
            viewModel.OnRegister += (s, e1) => {
                if(coreService.ValidateRegistrationCode(viewModel.RegistrationCode.Value)) {
                    controller.SetRegisterCodeState(true);
                    ProcessLoginSuccess();
                } else controller.SetRegisterCodeState(false);
            };
            viewModel.OnSkipRegistration += (s, e1) => {
                isLoggedIn = false;
                coreService.SetLogin(string.Empty, string.Empty);
                ViewPageChooseProducts();
            };
            mainWindowController.ViewNextPage(viewModel);
        }
        /// <summary>
        /// The check and set happen together under the lock, so of two quick Next clicks only the
        /// first sends credentials to the core. The flag is cleared only in ValidateLoginResult, so
        /// until that is called every further click returns at once.
        /// </summary>
        void LoginValidate(PageLoginViewModelController controller) {
            lock(validateLockObject) {
                if(isValidatingLogin) return;
                isValidatingLogin = true;
            }
            coreService.SetLogin(controller.ViewModel.Email.Value, controller.ViewModel.GetPassword());
            coreService.ValidateLogin();
        }
        /// <summary>
        /// Clears the in-flight flag first, so a failed result lets the user retry. The result goes
        /// to the login controller only if the login page is still current, and the flow moves on
        /// only when the result is Available.
        /// </summary>
        public void ValidateLoginResult(LoginResult result) {
            lock(validateLockObject) {
                isValidatingLogin = false;
            }
            object controller;
            if(viewModelControllerCollection.TryGetValue(mainWindowController.CurrentPageViewModel, out controller))
                (controller as PageLoginViewModelController).SetValidationResult(result);
            if(result == LoginResult.Available) ProcessLoginSuccess();
        }
        /// <summary>
        /// Marks the user as logged in. With no path chosen yet it starts the install at once;
        /// otherwise it moves on to product choice.
        /// </summary>
        void ProcessLoginSuccess() {
            isLoggedIn = true;
            if(installWay == InstallType.Unknown)
                coreService.Install();
            else
                ViewPageChooseProducts();
        }

        /// <summary>
        /// The path comes from the install state: nothing installed means Install, anything else
        /// means Modify. Before the next page (login or product choice) comes the incompatible
        /// Visual Studio page if the core lists any names, and then the toolbox problem page if
        /// that flag is set, in that order.
        /// </summary>
        void InstallModify(bool withLogin) {
            installWay = installedState == InstallState.NotInstalled ? InstallType.Install : InstallType.Modify;
            Action showNextPage;
            if (withLogin) showNextPage = ViewPageLogin;
            else showNextPage = ViewPageChooseProducts;
            Action showNextPages = () => {
                if(hasToolboxProblems) {
                    ViewPageToolboxProblems(() => {
                        showNextPage();
                    });
                } else showNextPage();
            };

            string[] vsNames = coreService.GetIncompatibleVSNames();
            if(vsNames != null && vsNames.Length > 0) {
                ShowPageIncompatibleVSVersions(() => {
                    showNextPages();
                }, vsNames);
            }
            else showNextPages();
        }

        /// <summary>
        /// Only the first name is shown; the caller calls this only with a non-empty array.
        /// </summary>
        private void ShowPageIncompatibleVSVersions(Action nextAction, string[] vsNames) {
            PageIncompatibleVisualStudioViewModel incompatibleVSModel = new PageIncompatibleVisualStudioViewModel(vsNames[0]);
            incompatibleVSModel.OnNext += (s, e) => {
                nextAction();
            };
            mainWindowController.ViewNextPage(incompatibleVSModel);
        }

        /// <summary>
        /// A single product skips the choice page: it is picked together with its default-checked
        /// advanced options, and the flow goes straight to destination or licence. Otherwise the
        /// list view is used only when the user is logged in, the core enables it and there are at
        /// least 5 products; for example, 4 products still get cards.
        /// </summary>
        void ViewPageChooseProducts() {
            List<AdvancedOptionProduct> advProducts;
            bool isShowList = coreService.IsShowProductsAsListForRegistered();
            ProductsCollector productsCollector = new ProductsCollector(coreService);
            List<DxProduct> productsCollection = productsCollector.CreateDxProducts(isLoggedIn && isShowList, out advProducts);
            if(productsCollection.Count == 1) {
                ViewEulaOrDestination(productsCollector, new ProductsSet(new string[] { productsCollection[0].Name }.ToList(), advProducts.Where(o => o.IsDefaultChecked).Select(o => o.Name).ToList()));
                return;
            }
            IPageChooseProductsViewModel viewModel = null;
            if(!isShowList || !isLoggedIn || productsCollection.Count < 5) {
                viewModel = new ChooseProductsCardsViewModelController(popupProcessor).GetViewModel(productsCollection.ToArray(), advProducts,
                    installedState == InstallState.InstalledCurrent, !isUniversalTrial, !isLoggedIn);
            }
            else {
                viewModel = new ChooseProductsListViewModelController().GetViewModel(productsCollection.ToArray(), advProducts,
                    installedState == InstallState.InstalledCurrent, !isUniversalTrial);
            }
            viewModel.OnProductsSetAccepted += (s, e) => {
                ViewEulaOrDestination(productsCollector, e);
            };
            mainWindowController.ViewNextPage(viewModel);
        }
        /// <summary>
        /// isMoreProducts is true when the core lists more than one product name. Register is
        /// offered only for unregistered installations the core allows to be installed as
        /// registered.
        /// </summary>
        void ViewPageModify(string version, string installationCaption, bool removeOnly) {
            bool isMoreProducts = coreService.GetProductNames().Length > 1;
            bool isVisibleRegister = !isRegisteredInstallation && coreService.IsCanInstallRegistered();
            PageModifyViewModel viewModel = new PageModifyController().GetViewModel(installationCaption, version, removeOnly, isMoreProducts, isVisibleRegister);
            viewModel.OnModify += (s, e) => {
                installWay = InstallType.Modify;
                coreService.SetInstallType(InstallType.Modify);
                // Modify goes through login only when the installation is already registered;
                // otherwise it goes to product choice as not logged in.
                InstallModify(isRegisteredInstallation);
            };
            viewModel.OnRegister += (s, e) => {
                installWay = InstallType.Modify;
                coreService.SetInstallType(InstallType.Modify);
                ViewPageLogin();
            };
            viewModel.OnRemove += (s, e) => {
                installWay = InstallType.Remove;
                RepairRemoveWithConfirm(InstallType.Remove);
            };
            viewModel.OnRepair += (s, e) => {
                installWay = InstallType.Repair;
                RepairRemoveWithConfirm(InstallType.Repair);
            };
            mainWindowController.ViewNextPage(viewModel);
        }

        /// <summary>
        /// Asks for confirmation as a front page. No only closes it; Yes closes it and calls
        /// TryInstall, which sends installWay to the core, so the caller must set installWay first.
        /// </summary>
        void RepairRemoveWithConfirm(InstallType installType) {
            PageQuestionViewModel questionViewModel = new PageQuestionViewModel();
            if(installType == InstallType.Remove) questionViewModel.SetMessage(InstallerUIEngine.Properties.Resources.message_AskRemoveInstallation, (int)installType);
            if(installType == InstallType.Repair) questionViewModel.SetMessage(InstallerUIEngine.Properties.Resources.message_AskRepairInstallation, (int)installType);
            questionViewModel.OnNo += (ss, ee) => {
                mainWindowController.HideFrontPage();
            };
            questionViewModel.OnYes += (ss, ee) => {
                mainWindowController.HideFrontPage();
                TryInstall();
            };
            mainWindowController.ViewFrontPage(questionViewModel, ModalPageEscapeAction.Close);
        }

        /// <summary>
        /// Sends the chosen path to the core, then asks whether installing can start. OK starts it;
        /// PreventProcesses lists the running processes that block it; any other answer shows
        /// nothing.
        /// </summary>
        void TryInstall() {
            coreService.SetInstallType(installWay);
            string[] processes;
            InstallAvailability availability = coreService.GetInstallAvailability(out processes);
            if(availability == InstallAvailability.OK) StartInstall();
            else if(availability == InstallAvailability.PreventProcesses) ViewPagePreventProcesses(processes);
        }
        /// <summary>
        /// If the processes page is already current, only its list is refreshed, so repeated
        /// Continue clicks reuse one page. Otherwise a new page is built, registered and shown as a
        /// finish page, which clears the back history.
        /// </summary>
        void ViewPagePreventProcesses(string[] processes) {
            PageActiveProcessesViewModel viewModel = null;
            if(mainWindowController.CurrentPageViewModel is PageActiveProcessesViewModel)
                viewModel = mainWindowController.CurrentPageViewModel as PageActiveProcessesViewModel;
            PageActiveProcessesViewModelController controller = null;
            if(viewModel == null) {
                controller = new PageActiveProcessesViewModelController(processes);
                viewModel = controller.ViewModel;
                viewModel.OnContinue += (s, e) => {
                    TryInstall();
                };
                viewModelControllerCollection[viewModel] = controller;
                mainWindowController.ViewNextPage(viewModel, true);
            }
            else {
                object c;
                viewModelControllerCollection.TryGetValue(viewModel, out c);
                controller = c as PageActiveProcessesViewModelController;
                controller.SetActiveProcesses(processes);
            }
        }
        void StartInstall() {
            coreService.Install();
            ViewPageProcess();
        }

        /// <summary>
        /// Registered so SetProgress can find the controller. Shown with isFinish, so Back cannot
        /// return to the setup pages. Abort goes through the window's close handling, which asks
        /// for confirmation.
        /// </summary>
        void ViewPageProcess() {
            pageProcessViewModelController = new PageProcessViewModelController(installWay, coreService.IsDownloadFromWeb());
            PageProcessViewModel viewModel = pageProcessViewModelController.GetViewModel();
            viewModel.OnAbort += (s, e) => {
                mainWindowController.TryClose();
            };
            viewModelControllerCollection[viewModel] = pageProcessViewModelController;
            mainWindowController.ViewNextPage(viewModel, true);
        }

        /// <summary>
        /// A fresh install shows the destination page, which carries the licences as well; an
        /// existing installation shows only the licence page.
        /// </summary>
        void ViewEulaOrDestination(ProductsCollector productsCollector, ProductsSet productsSet) {
            if(installedState == InstallState.NotInstalled)
                ViewPageDestination(productsCollector, productsSet);
            else
                ViewPageEula(productsCollector, productsSet);
        }
        void ViewPageDestination(ProductsCollector productsCollector, ProductsSet productsSet) {
            List<EulaComponent> eulas = productsCollector.GetEulas(productsSet, isLoggedIn);
            PageDestinationViewModel viewModel = new PageDestinationViewModelController().GetViewModel(eulas, coreService.GetDestination());
            viewModel.OnAccept += (s, e) => {
                pageDestination_installClick(viewModel.DestinationPath);
            };
            mainWindowController.ViewNextPage(viewModel);
        }

        /// <summary>
        /// The folder is stored in the core before validation and the install attempt.
        /// </summary>
        void pageDestination_installClick(string destinationPath) {
            coreService.SetDestination(destinationPath);
            TryValidateBeforeInstall();
        }

        void ViewNewVersionInstallation(string newVersionWebInstallerLink) {
            PageMessageViewModelController controller = 
                new PageMessageViewModelController(InstallerUIEngine.Properties.Resources.messageNewVersionWebInstallerAvailable, string.Empty, "Download", CloseButtonType.Exit, true);
            controller.ViewModel.OnClose += (s, e) => {
                this.Close();
            };
            controller.ViewModel.OnAction += (s, e) => {
                ProcessStart(newVersionWebInstallerLink);
            };
            mainWindowController.ViewNextPage(controller.ViewModel);
        }
        /// <summary>
        /// Starts the given command through the shell; any failure is swallowed. Being virtual, it
        /// can be overridden.
        /// </summary>
        protected virtual void ProcessStart(string command) {
            try {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(command) { UseShellExecute = true });
            }
            catch { }
        }

        void Close() {
            this.mainWindowController.Close();
        }
        /// <summary>
        /// Public entry point for showing the final page.
        /// </summary>
        public void Finish() {
            ShowComplete();
        }
        /// <summary>
        /// Demo links are gathered only when a path was chosen, no process error is stored and the
        /// core reports no process errors. Names and links are paired by index, and a repeated name
        /// keeps its last link. The final page is a front page whose escape action is Exit, so
        /// cancelling there closes the window.
        /// </summary>
        void ShowComplete() {
            string processErrors = string.Empty;
            var demos = new Dictionary<string, string>();
            if(installWay != InstallType.Unknown) {
                processErrors = coreService.GetProcessErrors();
                if(processError == ProcessErrorType.None && String.IsNullOrEmpty(processErrors)) {
                    string[] demoNames, demoLinks;
                    coreService.GetDemos(out demoNames, out demoLinks);
                    if(demoNames != null && demoLinks != null && demoNames.Length > 0) {
                        for(int i = 0; i < demoNames.Length; i++) {
                            demos[demoNames[i]] = demoLinks[i];
                        }
                    }
                }
            }
            var viewModel = new PageCompleteViewModelController().CreateViewModel(installWay, processError, demos, processErrors,
                isLoggedIn, installationCaption,
                coreService);
            viewModel.OnFinish += (s, e) => {
                this.Close();
            };
            mainWindowController.ViewFrontPage(viewModel, ModalPageEscapeAction.Exit);
        }

        /// <summary>
        /// Stores the error so ShowComplete can report it. None returns at once, Connection and
        /// LocalFile open their front pages, and any other value is only stored.
        /// </summary>
        public void RiseProcessError(ProcessErrorType error) {
            processError = error;
            switch(error) {
                case ProcessErrorType.None: return;
                case ProcessErrorType.Connection:
                    ShowPageDownloadError();
                    break;
                case ProcessErrorType.LocalFile:
                    ShowPageLocalFileError();
                    break;
            }
        }

        private void ShowPageLocalFileError() {
            PageQuestionViewModel questionViewModel = new PageQuestionViewModel();
            questionViewModel.SetMessage(InstallerUIEngine.Properties.Resources.processErrorLocalFileAccessError, (int)ProcessErrorType.LocalFile);
            questionViewModel.OnNo += (ss, ee) => {
                mainWindowController.HideFrontPage();
                SetRiseProcessErrorResult(ProcessErrorResult.Abort);
            };
            questionViewModel.OnYes += (ss, ee) => {
                mainWindowController.HideFrontPage();
                SetRiseProcessErrorResult(ProcessErrorResult.Continue);
            };
            mainWindowController.ViewFrontPage(questionViewModel, ModalPageEscapeAction.ConfirmExit);
        }

        private void ShowPageDownloadError() {
            PageDownloadErrorViewModel viewModel = new PageDownloadErrorViewModel(coreService.GetOfflineInstallerLink());
            viewModel.OnExit += (s, e) => {
                mainWindowController.HideFrontPage();
                SetRiseProcessErrorResult(ProcessErrorResult.Abort);
            };
            viewModel.OnRetry += (s, e) => {
                mainWindowController.HideFrontPage();
                SetRiseProcessErrorResult(ProcessErrorResult.Continue);
            };
            mainWindowController.ViewFrontPage(viewModel, ModalPageEscapeAction.ConfirmExit);
        }
        /// <summary>
        /// Abort clears the stored error before telling the core, so ShowComplete will not report
        /// it; Continue leaves it stored.
        /// </summary>
        void SetRiseProcessErrorResult(ProcessErrorResult result) {
            if(result == ProcessErrorResult.Abort) processError = ProcessErrorType.None;
            coreService.RiseProcessErrorResult(result);
        }

        /// <summary>
        /// Progress reaches the controller only while the progress page is current; on any other
        /// page the update is dropped.
        /// </summary>
        public void SetProgress(ProgressAction action, int value, int maxValue) {
            object controller;
            if(viewModelControllerCollection.TryGetValue(mainWindowController.CurrentPageViewModel, out controller)) {
                var processController = controller as PageProcessViewModelController;
                if(processController != null)
                    processController.SetProgress(action, value, maxValue);
            }
        }

        #region NOT USED IN THIS VERSION
        public IntPtr Show() {
            throw new NotSupportedException();
        }

        public void ShowAllPages() {
            throw new NotSupportedException();
        }

        public void ShowWarningMessage(string message, string url, bool canContinue, bool showImage) {
            throw new NotSupportedException();
        }
        #endregion  NOT USED IN THIS VERSION

        /// <summary>
        /// Clears the validating mark on the customer experience page, then either shows the
        /// low-memory notice or tries to install. The notice's Next also calls TryInstall, so both
        /// routes end there.
        /// </summary>
        public void ValidateBeforeInstallFinish() {
            PageCustomerExperienceViewModel model = mainWindowController.CurrentPageViewModel as PageCustomerExperienceViewModel;
            if(model != null) model.IsValidating = false;
            if(ShowMessageFewMemoryIfNeed()) return;
            TryInstall();
        }
        /// <summary>
        /// Returns true when the notice was shown, so the caller stops; the amount from the core
        /// goes into the message text.
        /// </summary>
        bool ShowMessageFewMemoryIfNeed() {
            string gbytes;
            bool isFewMemory = coreService.IsFewMemory(out gbytes);
            if(isFewMemory) {
                ShowMessageFewMemory(gbytes);
            }
            return isFewMemory;
        }
        void ShowMessageFewMemory(string gBytes) {
            var controller = new PageMessageViewModelController(string.Format(InstallerUIEngine.Properties.Resources.message_FewMemoryFormat, gBytes), string.Empty, string.Empty, CloseButtonType.Next, true);
            controller.ViewModel.OnClose += (s, e) => {
                TryInstall();
            };
            mainWindowController.ViewNextPage(controller.ViewModel);
        }

        #region NOT USED IN THIS VERSION
        public System.Windows.Controls.UserControl GetCurrentContent() {
            throw new NotSupportedException();
        }

        public void SetProcessBanner(System.Drawing.Bitmap banner) {
            throw new NotSupportedException();
        }
        #endregion NOT USED IN THIS VERSION
    }
}
