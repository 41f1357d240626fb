/*
 * How the next page slides into the main window.
 */
namespace InstallerWPFUI
{
    public enum ShowPageAnimation
    {
        Show,
        Left,
        Right
    }
}
