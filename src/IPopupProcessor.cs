/*
 * Shows and hides the product description popup beside the pointer.
 */
namespace InstallerWPFUI
{
    public interface IPopupProcessor
    {
        void PopupStartShow(string title, string description, string[] includes);
        void PopupStopShow();
    }
}
