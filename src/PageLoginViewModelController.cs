/*
 * Turns the outcome of a sign-in check into the state of the login page's view model. When the
 * user moves on, the view model raises OnNext, and that sets IsValidating. The caller then checks
 * the credentials and passes the LoginResult to SetValidationResult. That method fills the error
 * text and field states and clears IsValidating again. SetLogin pre-fills the email and password.
 */
using InstallerUIEngine.Properties;
using System;

namespace InstallerWPFUI
{
    public class PageLoginViewModelController
    {
        /// <summary>
        /// Builds each error message together with its contact link; one instance is reused for
        /// every result.
        /// </summary>
        TextWithLinksViewModelController textWithLinksViewModelController = new TextWithLinksViewModelController();
        public PageLoginViewModelController(IPasswordProvider passwordProvider, bool canSkipLogin)
        {
            ViewModel = new PageLoginViewModel(passwordProvider, canSkipLogin);
            ViewModel.OnNext += ViewModel_OnNext;
        }

        /// <summary>
        /// Success clears the error and marks both fields valid, but leaves
        /// IsValidationLoginSuccess and IsRegisterOfflineVisible as they were. Every other value
        /// shows the error area; a failure value with no case below keeps the previous ErrorMessage
        /// while still making it visible.
        /// </summary>
        public void SetValidationResult(LoginResult currentLoginResult)
        {
            if (currentLoginResult == LoginResult.Success)
            {
                ViewModel.ErrorMessageVisible = false;
                ViewModel.ErrorMessage = null;
                ViewModel.Email.IsValid = true;
                ViewModel.IsPasswordValid = true;
            }
            else
            {
                // Only InvalidCredentials clears this flag, so all other failures leave the email
                // and password looking valid; likewise only ServerNotResponse sets the offline
                // flag.
                bool passwordIsValid = true;
                bool registerOfflineIsVisible = false;

                ViewModel.ErrorMessageVisible = true;
                switch (currentLoginResult)
                {
                    case LoginResult.AccountDisabled:
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorAccountDisabled, Resources.emailClientServices);
                        break;

                    case LoginResult.GeneralError:
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorGeneral, Resources.emailSupportTeam);
                        break;

                    case LoginResult.InvalidCredentials:
                        passwordIsValid = false;
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorInvalidCredentials, Resources.emailSupportTeam);
                        break;

                    case LoginResult.NoLicenses:
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorNoLicenses, Resources.emailClientServices);
                        break;

                    case LoginResult.ServerNotResponse:
                        // A connection failure gets no contact link and offers offline
                        // registration instead.
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.pageLogin_ConnectionErrorTryAgainText, null);
                        registerOfflineIsVisible = true;
                        break;

                    case LoginResult.NoMoreFreeLicense:
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorNoMoreFreeLicense, Resources.emailClientServices);
                        break;

                    case LoginResult.LicenseRevoked:
                        ViewModel.ErrorMessage = textWithLinksViewModelController.CreateViewModel(Resources.loginErrorLicenseRevoked, Resources.emailClientServices);
                        break;
                }
                // The chained assignment runs right to left, so all three properties end up equal
                // to passwordIsValid.
                ViewModel.IsValidationLoginSuccess = ViewModel.Email.IsValid = ViewModel.IsPasswordValid = passwordIsValid;
                ViewModel.IsRegisterOfflineVisible = registerOfflineIsVisible;

            }
            // Reached on every path, ending the validating state that ViewModel_OnNext began.
            ViewModel.IsValidating = false;
        }

        public void SetLogin(string login, string password)
        {
            ViewModel.Email.Value = login;
            ViewModel.SetPassword(password);
        }

        public PageLoginViewModel ViewModel { get; private set; }

        private void ViewModel_OnNext(object sender, EventArgs e)
        {
            ViewModel.IsValidating = true;
        }
    }
}
