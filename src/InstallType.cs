/*
 * What the run does to the installation; Unknown until a page or the engine chooses.
 */
namespace InstallerWPFUI
{
    public enum InstallType
    {
        Unknown,
        Install,
        Modify,
        Repair,
        Remove,
        Update,
        Register
    }
}
