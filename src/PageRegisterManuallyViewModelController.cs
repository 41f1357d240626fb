/*
 * Creates the manual registration view model and keeps its two buttons in step with the typed
 * code, showing either skip or register but never both. The validity of a checked code is set from
 * outside through SetRegisterCodeState.
 */
using System;

namespace InstallerWPFUI
{
    public class PageRegisterManuallyViewModelController
    {
        PageRegisterManuallyViewModel viewModel;
        public PageRegisterManuallyViewModelController(string regInfo, bool canSkipRegistration)
        {
            viewModel = new PageRegisterManuallyViewModel() { RegistrationInfo = regInfo, CanSkipRegistration = canSkipRegistration };
            viewModel.OnRegistrationCodeChanged += (s, e) => UpdateButtons(viewModel);
            UpdateButtons(viewModel);
        }

        public PageRegisterManuallyViewModel GetViewModel()
        {
            return viewModel;
        }

        /// <summary>
        /// With skipping allowed, an empty code shows only skip, and typing one character swaps it
        /// to register; with skipping not allowed, register is always shown.
        /// </summary>
        static void UpdateButtons(PageRegisterManuallyViewModel viewModel)
        {
            if (String.IsNullOrEmpty(viewModel.RegistrationCode.Value) && viewModel.CanSkipRegistration)
            {
                viewModel.RegisterButtonVisible = false;
                viewModel.SkipRegisterButtonVisible = true;
            }
            else
            {
                viewModel.RegisterButtonVisible = true;
                viewModel.SkipRegisterButtonVisible = false;
            }
        }

        public void SetRegisterCodeState(bool isValid)
        {
            viewModel.RegistrationCode.IsValid = isValid;
        }
    }
}
