/*
 * A window that tells where the pointer is, in screen pixels.
 */
namespace InstallerWPFUI
{
    public interface IWindowWithMousePosition
    {
        System.Windows.Point MousePosition { get; }
    }
}
