/*
 * The caption of a message page's close button.
 */
namespace InstallerWPFUI
{
    public enum CloseButtonType
    {
        Next,
        Exit
    }
}
