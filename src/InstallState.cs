/*
 * What the engine finds on the machine before the run.
 */
namespace InstallerWPFUI
{
    public enum InstallState
    {
        NotInstalled,
        InstalledCurrent,
        InstalledOld
    }
}
