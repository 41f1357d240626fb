/*
 * Keeps the wizard's page history and its layer of front pages for the main window. Normal pages
 * are pushed onto a stack that drives Back and the slide animation. Front pages (confirmations,
 * errors, the final page) sit in a list that keeps at most two entries, each paired with an escape
 * action that decides what Close or Cancel does while it is on top. The exit confirmation page is
 * built once and reused, and IsClosing simply checks whether it is the top front page. Close tells
 * the window to close and then raises OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InstallerWPFUI {
    public class MainWindowViewModelController {
        public EventHandler OnClose;
        public MainWindowViewModel MainWindowViewModel { get; private set; }
        public object CurrentPageViewModel { get { return MainWindowViewModel.CurrentPageViewModel; } }
        Stack<object> viewModelsStack = new Stack<object>();

        List<Tuple<object, ModalPageEscapeAction>> viewModelsModalStack = new List<Tuple<object, ModalPageEscapeAction>>();
        PageQuestionViewModel viewModelConfirmExit;

        public MainWindowViewModelController(string title, bool isWindows11 = false) {
            MainWindowViewModel = new MainWindowViewModel(title, isWindows11);
            MainWindowViewModel.OnBack += MainWindowViewModel_OnBack;
            MainWindowViewModel.OnClose += MainWindowViewModel_OnClose;
            MainWindowViewModel.OnCancel += MainWindowViewModel_OnCancel;
        }
        /// <summary>
        /// Showing the page that is already current does nothing. The first page uses the Show
        /// animation and later pages use Left. isFinish leaves only this page in the history, so
        /// Back is hidden.
        /// </summary>
        public void ViewNextPage(object viewModel, bool isFinish = false) {
            if(CurrentPageViewModel == viewModel) return;
            viewModelsStack.Push(viewModel);
            MainWindowViewModel.CurrentAnimation = viewModelsStack.Count == 1 ? ShowPageAnimation.Show : ShowPageAnimation.Left;
            MainWindowViewModel.CurrentPageViewModel = viewModel;
            if(isFinish) {
                viewModelsStack.Clear();
                viewModelsStack.Push(viewModel);
            }
            SetCanBack();
        }

        void SetCanBack() {
            MainWindowViewModel.IsCanBack = viewModelsStack.Count > 1;

        }
        /// <summary>
        /// Pops the current page and shows the one below it; Back is only enabled when more than
        /// one page is stacked.
        /// </summary>
        void ViewPrevPage() {
            viewModelsStack.Pop();
            MainWindowViewModel.CurrentAnimation = ShowPageAnimation.Right;
            MainWindowViewModel.CurrentPageViewModel = viewModelsStack.Peek();
            MainWindowViewModel.IsCanBack = viewModelsStack.Count > 1;
        }

        /// <summary>
        /// With no front page the escape action defaults to Close.
        /// </summary>
        public ModalPageEscapeAction CurrentModalPageEscapeAction {
            get {
                return viewModelsModalStack.Count != 0 ? viewModelsModalStack.Last().Item2 : ModalPageEscapeAction.Close;
            }
        }
        bool IsClosing {
            get { return viewModelsModalStack.Count > 0 && viewModelsModalStack.Last().Item1 == viewModelConfirmExit; }
        }
        public void ViewFrontPage(object viewModel, ModalPageEscapeAction escapeAction) {
            viewModelsModalStack.Add(new Tuple<object, ModalPageEscapeAction>(viewModel, escapeAction));
            MainWindowViewModel.ShowModalPage(viewModel);
            MainWindowViewModel.IsCanBack = false;
            // Only the two newest front pages are kept, so adding a third drops the oldest. For
            // example, error page, then final page, then exit confirmation leaves the final page
            // and the confirmation.
            if(viewModelsModalStack.Count > 2) viewModelsModalStack.RemoveAt(0);
        }

        /// <summary>
        /// Removes the top front page and shows the one below it; when none remain, the layer is
        /// hidden and Back is restored from the page stack.
        /// </summary>
        public void HideFrontPage() {
            viewModelsModalStack.Remove(viewModelsModalStack.Last());
            if(viewModelsModalStack.Count > 0) {
                MainWindowViewModel.ShowModalPage(viewModelsModalStack.Last().Item1);
            } else {
                MainWindowViewModel.HideModalPage();
                SetCanBack();
            }
        }

        void MainWindowViewModel_OnBack(object sender, EventArgs e) {
            ViewPrevPage();
        }
        /// <summary>
        /// Closing the window while the exit confirmation is on top closes at once; otherwise it is
        /// handled like Cancel.
        /// </summary>
        void MainWindowViewModel_OnClose(object sender, EventArgs e) {
            if(IsClosing)
                Close(this, null);
            else
                TryClose();
        }
        void MainWindowViewModel_OnCancel(object sender, EventArgs e) {
            TryClose();
        }

        /// <summary>
        /// A second close request while the confirmation is up dismisses it. A front page with
        /// escape action Close is only hidden. Exit closes the window. In every other case the exit
        /// confirmation is shown.
        /// </summary>
        public void TryClose() {
            if(IsClosing) {
                CancelClose();
                return;
            }
            if(MainWindowViewModel.IsModalPageVisible && CurrentModalPageEscapeAction == ModalPageEscapeAction.Close) {
                HideFrontPage();
                return;
            }
            if(MainWindowViewModel.IsModalPageVisible && CurrentModalPageEscapeAction == ModalPageEscapeAction.Exit) {
                Close(this, null);
                return;
            }
            ViewFrontPage(GetViewModelConfirmExit(), ModalPageEscapeAction.Close);
        }

        /// <summary>
        /// Built on first use and then reused, so its No and Yes handlers are attached only once.
        /// </summary>
        PageQuestionViewModel GetViewModelConfirmExit() {
            if(viewModelConfirmExit == null) {
                viewModelConfirmExit = new PageQuestionViewModel();
                viewModelConfirmExit.SetMessage(InstallerUIEngine.Properties.Resources.message_AskExit, 2);
                viewModelConfirmExit.OnNo += (s, ee) => {
                    CancelClose();
                };
                viewModelConfirmExit.OnYes += (s, ee) => {
                    Close(s, ee);
                };
            }
            return viewModelConfirmExit;
        }
        private void CancelClose() {
            HideFrontPage();
        }

        void Close(object s, EventArgs ee) {
            this.Close();
        }
        public void Close() {
            MainWindowViewModel.Close();
            if(OnClose != null) OnClose(this, null);
        }
    }
}
