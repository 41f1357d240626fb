/*
 * Whether installing can start now or running processes block it.
 */
namespace InstallerWPFUI
{
    public enum InstallAvailability
    {
        OK,
        PreventProcesses
    }
}
