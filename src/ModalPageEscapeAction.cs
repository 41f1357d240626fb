/*
 * What Escape or close does while a front page is on top.
 */
namespace InstallerWPFUI
{
    public enum ModalPageEscapeAction
    {
        Close,
        Exit,
        ConfirmExit
    }
}
