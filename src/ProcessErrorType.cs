/*
 * An error the engine meets while installing; None means no error.
 */
namespace InstallerWPFUI
{
    public enum ProcessErrorType
    {
        None = 0,
        Connection,
        LocalFile
    }
}
