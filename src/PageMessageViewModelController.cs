/*
 * Builds a message page: the message with its link, the action button shown only for a non-empty
 * caption, and the close button captioned Next or Exit.
 */
namespace InstallerWPFUI
{
    public class PageMessageViewModelController
    {
        public PageMessageViewModelController(string message, string link, string actionCaption, CloseButtonType closeButtonType, bool showImage)
        {
            ViewModel = new PageMessageViewModel();
            ViewModel.Message = new TextWithLinksViewModelController().CreateViewModel(message, link);
            ViewModel.ActionCaption = actionCaption;
            ViewModel.IsActionVisible = !string.IsNullOrEmpty(actionCaption);
            ViewModel.CloseCaption = closeButtonType == CloseButtonType.Next ? "Next" : "Exit";
            ViewModel.ShowImage = showImage;
        }

        public PageMessageViewModel ViewModel { get; private set; }
    }
}
