/*
 * Holds the login page's state: the e-mail with its validity, the password's validity, the error
 * text with its contact link, and the validating, offline-registration and skip flags. The
 * password itself stays in the page's password box and is read and written through the
 * IPasswordProvider. Next, Skip and Register offline go out as events.
 */
using System;

namespace InstallerWPFUI
{
    /// <summary>
    /// Every setter stores its value and raises a notice with the property's name, even when the
    /// value is unchanged, so bound views and subscribers see each assignment. Only CanSkipLogin is
    /// fixed at construction. The class validates nothing itself: the validity flags, error text
    /// and state flags are set from outside and only carried to the view. Commands return a fresh
    /// RelayCommand on each read, and their handlers get this view model as sender with null event
    /// data.
    /// </summary>
    public class PageLoginViewModel : ObservableObject
    {
        /// <summary>
        /// Held for the life of the view model and never null-checked; a null provider makes
        /// GetPassword and SetPassword throw NullReferenceException.
        /// </summary>
        IPasswordProvider passwordProvider;
        StringValidationViewModel email;
        bool isPasswordValid;
        TextWithLinksViewModel errorMessage;
        bool errorMessageVisible;
        bool isValidationLoginSuccess;
        bool isRegisterOfflineVisible;
        bool isValidating;

        public PageLoginViewModel(IPasswordProvider passwordProvider, bool canSkipLogin)
        {
            this.passwordProvider = passwordProvider;
            CanSkipLogin = canSkipLogin;
            // Both fields start valid so that no error shows before the first try.
            email = new StringValidationViewModel(string.Empty);
            email.IsValid = true;
            isPasswordValid = true;
        }

        public bool CanSkipLogin { get; private set; }

        /// <summary>
        /// Replacing the object raises the Email notice; changes inside the
        /// StringValidationViewModel, such as its IsValid, raise none from this class.
        /// </summary>
        public StringValidationViewModel Email
        {
            get { return email; }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        public bool IsPasswordValid
        {
            get { return isPasswordValid; }
            set
            {
                isPasswordValid = value;
                OnPropertyChanged("IsPasswordValid");
            }
        }

        /// <summary>
        /// A null or empty value is stored as given; whether the error shows depends on
        /// ErrorMessageVisible alone, not on whether a message is set.
        /// </summary>
        public TextWithLinksViewModel ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        public bool ErrorMessageVisible
        {
            get { return errorMessageVisible; }
            set
            {
                errorMessageVisible = value;
                OnPropertyChanged("ErrorMessageVisible");
            }
        }

        public bool IsValidationLoginSuccess
        {
            get { return isValidationLoginSuccess; }
            set
            {
                isValidationLoginSuccess = value;
                OnPropertyChanged("IsValidationLoginSuccess");
            }
        }

        public bool IsRegisterOfflineVisible
        {
            get { return isRegisterOfflineVisible; }
            set
            {
                isRegisterOfflineVisible = value;
                OnPropertyChanged("IsRegisterOfflineVisible");
            }
        }

        public bool IsValidating
        {
            get { return isValidating; }
            set
            {
                isValidating = value;
                OnPropertyChanged("IsValidating");
            }
        }

        /// <summary>
        /// Asks the provider on every call and caches nothing, so the result follows the box's
        /// current contents.
        /// </summary>
        public string GetPassword()
        {
            return passwordProvider.GetPassword();
        }

        public void SetPassword(string password)
        {
            // Writes straight through to the provider; no notice is raised, since no property here
            // holds the password.
            passwordProvider.SetPassword(password);
        }

        #region NextCommand
        public event EventHandler OnNext;
        public RelayCommand NextCommand { get { return new RelayCommand(NextExecute); } }
        void NextExecute(object obj)
        {
            // With no subscriber Next does nothing.
            if (OnNext != null)
                OnNext(this, null);
        }
        #endregion

        #region SkipCommand
        public event EventHandler OnSkip;
        public RelayCommand SkipCommand { get { return new RelayCommand(SkipExecute); } }
        void SkipExecute(object obj)
        {
            // Raised regardless of CanSkipLogin, which this class only exposes for the view.
            if (OnSkip != null)
                OnSkip(this, null);
        }
        #endregion

        #region RegisterOfflineCommand
        public event EventHandler OnRegisterOffline;
        public RelayCommand RegisterOfflineCommand { get { return new RelayCommand(RegisterOfflineExecute); } }
        void RegisterOfflineExecute(object obj)
        {
            if (OnRegisterOffline != null)
                OnRegisterOffline(this, null);
        }
        #endregion
    }
}
