/*
 * The user's answer to a process error, handed back to the engine.
 */
namespace InstallerWPFUI
{
    public enum ProcessErrorResult
    {
        Continue,
        Abort
    }
}
