/*
 * Passes calls from the installer engine to the WPF window. Show builds the main window, login
 * page, popup processor and application controller, shows the window and returns its native
 * handle. After that, each engine call is run through invoker on the window's dispatcher. Before
 * Show, invoker runs actions on the caller's thread and applicationController is still null.
 */
using System;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows;
using WPF=InstallerWPFUI;

namespace InstallerWPFUI
{
    public class TransferToUI : ITransferToUI
    {
        public void SetProgressInstall(int value, int maxValue)
        {
            SetProgress(ProgressAction.Install, value, maxValue);
        }

        public void SetProgressDownload(int value, int maxValue)
        {
            SetProgress(ProgressAction.Download, value, maxValue);
        }

        /// <summary>
        /// Starts as a direct call. ShowNew replaces it with a synchronous Dispatcher.Invoke, so
        /// the engine thread waits until the UI has handled each call.
        /// </summary>
        private Action<Action> invoker = (Action a) => { a(); };
        public void SetProgress(ProgressAction action, int value, int maxValue)
        {
            invoker(() =>
            {
                applicationController.SetProgress(action, value, maxValue);
            });
        }

        private ITransferToCore transferToCore;
        protected IApplicationController applicationController;

        /// <summary>
        /// Any failure while building the window is logged through the engine, then rethrown to the
        /// caller.
        /// </summary>
        public IntPtr Show(ITransferToCore transferToCore)
        {
            this.transferToCore = transferToCore;
            try
            {
                return ShowNew(transferToCore);
            }
            catch (Exception ex)
            {
                transferToCore.LogError(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Virtual so a derived class can build a different window; CreateApplicationController is
        /// virtual for the same reason.
        /// </summary>
        protected virtual IntPtr ShowNew(ITransferToCore transferToCore)
        {
            // One PageLogin instance serves as the login page's content and as the controller's
            // password provider.
            var passwordProvider = new PageLogin();
            IPagesProvider pagesProvider = new PagesProvider(new ViewModelPage[]
            {
                new  ViewModelPage(new CreatePageControl(() => passwordProvider), typeof(PageLoginViewModel))
            });
            var mainWindowNew = new MainWindow(pagesProvider);
            // The popup is enabled, and its headers take the "mainTitle" style from the first
            // merged dictionary of the window's resources.
            var popupProcessor = new PopupProcessor(mainWindowNew, false, (Style)mainWindowNew.Resources.MergedDictionaries[0]["mainTitle"]);
            var ac = CreateApplicationController(transferToCore, passwordProvider, popupProcessor);
            this.applicationController = ac;

            mainWindowNew.DataContext = ac.MainWindowViewModel;
            // Closing the controller tells the engine to finish.
            ac.OnClose += (s, e) =>
            {
                transferToCore.Finish();
            };

            // Exceptions not handled on the window's dispatcher are logged, shown in a message box
            // and marked handled, so the window keeps running.
            mainWindowNew.Dispatcher.UnhandledException += (s, e) =>
            {
                transferToCore.LogError(e.Exception.ToString());
                MessageBox.Show(e.Exception.ToString(), "Error");
                e.Handled = true;
            };

            mainWindowNew.Show();
            // Swapped only after the window is shown, so later calls are marshalled to its thread.
            invoker = (Action a) =>
            {
                mainWindowNew.Dispatcher.Invoke(a);
            };
            return new WindowInteropHelper(mainWindowNew).Handle;
        }

        protected virtual ApplicationController CreateApplicationController(ITransferToCore transferToCore, PageLogin passwordProvider, PopupProcessor popupProcessor)
        {
            return new ApplicationController(transferToCore, popupProcessor, passwordProvider);
        }
        public void Finish()
        {
            invoker(() =>
            {
                applicationController.Finish();
            });
        }
        public void ValidateLoginResult(LoginResult result)
        {
            invoker(() =>
            {
                applicationController.ValidateLoginResult(result);
            });
        }

        public void ValidateBeforeInstallFinish()
        {
            invoker(() =>
            {
                applicationController.ValidateBeforeInstallFinish();
            });
        }
        public void RiseCriticalError(string text, string url, bool canContinue)
        {
            invoker(() =>
            {
                applicationController.ShowWarningMessage(text, url, canContinue, true);
            });
        }

        public void RiseProcessError(ProcessErrorType error)
        {
            invoker(() =>
            {
                applicationController.RiseProcessError(error);
            });
        }

        /// <summary>
        /// Decodes the encoded image bytes with ImageConverter into a new System.Drawing bitmap. It
        /// is passed to the controller on the calling thread, not through invoker.
        /// </summary>
        public void SetBanner(byte[] banner)
        {
            var converter = new System.Drawing.ImageConverter();
            var convertFrom = converter.ConvertFrom(banner);
            var image = new System.Drawing.Bitmap((System.Drawing.Image)convertFrom);
            applicationController.SetProcessBanner(image);
        }

    }
}
