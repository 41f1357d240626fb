/*
 * Backs the main window: the title, the page on screen with its slide animation, the Back state,
 * and the front-page layer laid over the page. Back, close and cancel go out as events for the
 * window controller; Close() raises OnCloseWindow so the window closes for good.
 */
using System;

namespace InstallerWPFUI
{
    public class MainWindowViewModel : ObservableObject
    {
        object currentPageViewModel;
        ShowPageAnimation currentAnimation;
        bool isCanBack;
        object modalPageViewModel;
        bool isModalPageVisible;

        public MainWindowViewModel(string title, bool isWindows11)
        {
            Title = title;
            IsWindows11 = isWindows11;
        }

        public string Title { get; private set; }
        public bool IsWindows11 { get; private set; }

        /// <summary>
        /// Every change also raises the IsCloseVisible notice, which depends on the page.
        /// </summary>
        public object CurrentPageViewModel
        {
            get { return currentPageViewModel; }
            set
            {
                currentPageViewModel = value;
                OnPropertyChanged("CurrentPageViewModel");
                OnPropertyChanged("IsCloseVisible");
            }
        }

        public ShowPageAnimation CurrentAnimation
        {
            get { return currentAnimation; }
            set
            {
                currentAnimation = value;
                OnPropertyChanged("CurrentAnimation");
            }
        }

        public bool IsCanBack
        {
            get { return isCanBack; }
            set
            {
                isCanBack = value;
                OnPropertyChanged("IsCanBack");
            }
        }

        public object ModalPageViewModel
        {
            get { return modalPageViewModel; }
            set
            {
                modalPageViewModel = value;
                OnPropertyChanged("ModalPageViewModel");
            }
        }

        public bool IsModalPageVisible
        {
            get { return isModalPageVisible; }
            set
            {
                isModalPageVisible = value;
                OnPropertyChanged("IsModalPageVisible");
            }
        }

        /// <summary>
        /// The close button is hidden while the progress page is on screen.
        /// </summary>
        public bool IsCloseVisible { get { return !(CurrentPageViewModel is PageProcessViewModel); } }

        public void ShowModalPage(object viewModel)
        {
            ModalPageViewModel = viewModel;
            IsModalPageVisible = true;
        }

        public void HideModalPage()
        {
            IsModalPageVisible = false;
            ModalPageViewModel = null;
        }

        public event EventHandler OnCloseWindow;
        public void Close()
        {
            if (OnCloseWindow != null)
                OnCloseWindow(this, null);
        }

        #region BackCommand
        public event EventHandler OnBack;
        public RelayCommand BackCommand { get { return new RelayCommand(BackExecute); } }
        void BackExecute(object obj)
        {
            if (OnBack != null)
                OnBack(this, null);
        }
        #endregion

        #region CloseCommand
        public event EventHandler OnClose;
        public RelayCommand CloseCommand { get { return new RelayCommand(CloseExecute); } }
        void CloseExecute(object obj)
        {
            if (OnClose != null)
                OnClose(this, null);
        }
        #endregion

        #region CancelCommand
        public event EventHandler OnCancel;
        public RelayCommand CancelCommand { get { return new RelayCommand(CancelExecute); } }
        void CancelExecute(object obj)
        {
            if (OnCancel != null)
                OnCancel(this, null);
        }
        #endregion
    }
}
