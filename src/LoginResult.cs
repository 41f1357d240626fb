/*
 * The engine's answer to a login check; only Available moves the wizard on.
 */
namespace InstallerWPFUI
{
    public enum LoginResult
    {
        Success,
        Available,
        AccountDisabled,
        GeneralError,
        InvalidCredentials,
        NoLicenses,
        ServerNotResponse,
        NoMoreFreeLicense,
        LicenseRevoked
    }
}
