/*
 * Which progress bar a progress report is for.
 */
namespace InstallerWPFUI
{
    public enum ProgressAction
    {
        Install,
        Download
    }
}
