/*
 * Holds the state of the manual registration page: the registration text shown to the user, the
 * code being typed with its validity, whether skipping is allowed and which of the two buttons is
 * visible. Button presses go out as the OnRegister and OnSkipRegistration events. Every change to
 * the code's Value is forwarded through OnRegistrationCodeChanged, so a controller can update the
 * buttons.
 */
using System;


namespace InstallerWPFUI
{
    public class PageRegisterManuallyViewModel : ObservableObject
    {
        string registrationInfo;
        StringValidationViewModel registrationCode;
        bool canSkipRegistration;
        bool registerButtonVisible;
        bool skipRegisterButtonVisible;
        #region Skip command
        public event EventHandler OnSkipRegistration;
        /// <summary>
        /// Each read returns a new command; the events are raised with null arguments, so handlers
        /// must not use e.
        /// </summary>
        public RelayCommand SkipRegistrationCommand { get { return new RelayCommand(SkipRegistrationExecute); } }
        void SkipRegistrationExecute(object obj)
        {
            if (OnSkipRegistration != null)
                OnSkipRegistration(this, null);
        }
        #endregion

        #region RegisterCommand
        public event EventHandler OnRegister;
        /// <summary>
        /// Pairs the register action with a predicate that reads IsRegisterEnabled.
        /// </summary>
        public RelayCommand RegisterCommand { get { return new RelayCommand(RegisterExecute, o => IsRegisterEnabled); } }
        void RegisterExecute(object obj)
        {
            if (OnRegister != null)
                OnRegister(this, null);
        }
        #endregion

        /// <summary>
        /// True when skipping is allowed or a non-empty code was typed; for example, an empty code
        /// with skipping off gives false.
        /// </summary>
        public bool IsRegisterEnabled { get { return CanSkipRegistration || !string.IsNullOrEmpty(RegistrationCode.Value); } }
        public event EventHandler OnRegistrationCodeChanged;
        public PageRegisterManuallyViewModel()
        {
            registrationCode = new StringValidationViewModel(null);
            // Starts valid so that no error shows before a code is entered.
            registrationCode.IsValid = true;
            // The handler is attached only to the instance made here; a code object assigned later
            // through RegistrationCode gets no forwarding. The forwarded sender is the code
            // object, not this page.
            registrationCode.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Value")
                {
                    OnPropertyChanged("IsRegisterEnabled");
                    if (OnRegistrationCodeChanged != null)
                        OnRegistrationCodeChanged(s, e);
                }
            };
        }

        public string RegistrationInfo
        {
            get { return registrationInfo; }
            set
            {
                registrationInfo = value;
                OnPropertyChanged("RegistrationInfo");
            }
        }

        public StringValidationViewModel RegistrationCode
        {
            get { return registrationCode; }
            set
            {
                registrationCode = value;
                OnPropertyChanged("RegistrationCode");
            }
        }

        public bool CanSkipRegistration
        {
            get { return canSkipRegistration; }
            set
            {
                canSkipRegistration = value;
                OnPropertyChanged("CanSkipRegistration");
            }
        }

        public bool RegisterButtonVisible
        {
            get { return registerButtonVisible; }
            set
            {
                registerButtonVisible = value;
                OnPropertyChanged("RegisterButtonVisible");
            }
        }

        public bool SkipRegisterButtonVisible
        {
            get { return skipRegisterButtonVisible; }
            set
            {
                skipRegisterButtonVisible = value;
                OnPropertyChanged("SkipRegisterButtonVisible");
            }
        }
    }

}
