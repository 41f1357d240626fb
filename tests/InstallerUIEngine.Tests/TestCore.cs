/*
 * Test-only engine: answers ITransferToCore from public fields and records every call that
 * changes the engine's state in Calls, so a test can check what the wizard handed on. Like the
 * stand-in engine it reports no registered installation and refuses every registration code.
 */
using System.Collections.Generic;
using System.Linq;
using InstallerWPFUI;

namespace InstallerUIEngine.Tests
{
    /// <summary>
    /// Implements ITransferToCore for tests, so that the wizard's queries and commands can be
    /// checked. Queries return public fields that are read at call time, so a test can change one
    /// in the middle of a run, for example the blocking processes between two Continue presses.
    /// Commands append one text line to Calls, and GetProducts is the only query that is recorded.
    /// IsRegistered always returns false and ValidateRegistrationCode refuses every code, so a
    /// registered path never passes here.
    /// </summary>
    public class TestCore : ITransferToCore
    {
        /// <summary>
        /// Each entry is the method name, a space, then the arguments; SetProducts puts "|" between
        /// products and advanced options, as in "SetProducts Grid,Charts|Demos".
        /// </summary>
        public List<string> Calls = new List<string>();

        public string Caption = "Example Suite";
        public string Annotation = "Components for everything";
        public string Version = "21.2.5";
        public string WhatsNewLink = "https://example.com/new";
        /// <summary>
        /// Empty by default; the start tests expect the newer-installer message only once this
        /// holds a link and Combined is set.
        /// </summary>
        public string UpdateWebInstallerLink = string.Empty;
        public string OfflineInstallerLink = "https://example.com/offline";
        public string GetStartedLink = "https://example.com/start";
        public string RegistrationInformation = "Send this key: 42";
        public string Destination = "/tmp/Example";
        public string ProcessErrors = string.Empty;
        /// <summary>
        /// All false by default, so a plain run is a fresh, non-combined install with no web
        /// download.
        /// </summary>
        public bool Combined, RegistrationOnly, ToolboxProblems, ShowList, CanInstallRegistered, DownloadFromWeb;
        public InstallState State = InstallState.NotInstalled;
        public string[] IncompatibleNames = new string[0];
        public List<DxProduct> Products = new List<DxProduct>();
        /// <summary>Product name to licence name; every licence's text is "text of " and its name.</summary>
        public Dictionary<string, string> Licences = new Dictionary<string, string>();
        public InstallAvailability Availability = InstallAvailability.OK;
        public string[] BlockingProcesses = new string[0];
        /// <summary>
        /// Null means enough memory: IsFewMemory returns true only when this is set, and then hands
        /// the text out as the amount.
        /// </summary>
        public string FewMemory;
        /// <summary>
        /// Demos start checked and sources do not; these become the default advanced options.
        /// </summary>
        public bool DemosChecked = true, SourcesChecked;
        public string[] DemoNames = new string[0], DemoLinks = new string[0];

        public string GetInstallationCaption() { return Caption; }
        public string GetInstallationAnnotation() { return Annotation; }
        public string GetVersion() { return Version; }
        public string GetWhatsNewLink() { return WhatsNewLink; }
        public string GetUpdateWebInstallerLink() { return UpdateWebInstallerLink; }
        public string GetOfflineInstallerLink() { return OfflineInstallerLink; }
        public string GetGetStartedLink() { return GetStartedLink; }
        public string GetRegistrationInformation() { return RegistrationInformation; }
        public string GetDestination() { return Destination; }
        public string GetProcessErrors() { return ProcessErrors; }
        public bool IsCombinedInstallation() { return Combined; }
        /// <summary>
        /// Always false, whatever the fields hold.
        /// </summary>
        public bool IsRegistered() { return false; }
        public bool IsRegistrationOnly() { return RegistrationOnly; }
        public bool HasToolboxProblems() { return ToolboxProblems; }
        public bool IsShowProductsAsListForRegistered() { return ShowList; }
        public bool IsCanInstallRegistered() { return CanInstallRegistered; }
        public bool IsDownloadFromWeb() { return DownloadFromWeb; }
        public InstallState GetInstallState() { return State; }
        public string[] GetIncompatibleVSNames() { return IncompatibleNames; }
        public string[] GetProductNames() { return Products.Select(p => p.Name).ToArray(); }

        /// <summary>
        /// A call with empty values records "SetLogin" followed by two spaces, which the skip tests
        /// match exactly.
        /// </summary>
        public void SetLogin(string email, string password) { Calls.Add("SetLogin " + email + " " + password); }
        public void GetLogin(out string email, out string password)
        {
            // Always empty, so every login page starts with no email.
            email = string.Empty;
            password = string.Empty;
        }
        public void ValidateLogin() { Calls.Add("ValidateLogin"); }
        /// <summary>
        /// The code is recorded before the refusal, so tests can see what was sent.
        /// </summary>
        public bool ValidateRegistrationCode(string code)
        {
            Calls.Add("ValidateRegistrationCode " + code);
            return false;
        }
        public void SetInstallType(InstallType installType) { Calls.Add("SetInstallType " + installType); }
        public void SetDestination(string destination) { Calls.Add("SetDestination " + destination); }
        /// <summary>
        /// The list is read when called, so a test can change it between checks.
        /// </summary>
        public InstallAvailability GetInstallAvailability(out string[] processes)
        {
            processes = BlockingProcesses;
            return Availability;
        }
        public void ValidateBeforeInstall() { Calls.Add("ValidateBeforeInstall"); }
        public bool IsFewMemory(out string gbytes)
        {
            gbytes = FewMemory;
            return FewMemory != null;
        }
        public void Install() { Calls.Add("Install"); }
        public void RiseProcessErrorResult(ProcessErrorResult result) { Calls.Add("RiseProcessErrorResult " + result); }
        public void GetDemos(out string[] names, out string[] links)
        {
            names = DemoNames;
            links = DemoLinks;
        }
        public void SaveLog(string fileName) { Calls.Add("SaveLog " + fileName); }
        public void LogError(string text) { Calls.Add("LogError " + text); }
        public void Finish() { Calls.Add("Finish"); }

        /// <summary>
        /// The flag is recorded as "True" or "False", the text bool gives.
        /// </summary>
        public DxProduct[] GetProducts(bool isShowList)
        {
            Calls.Add("GetProducts " + isShowList);
            return Products.ToArray();
        }
        public void GetDemosSourcesChecked(out bool demos, out bool sources)
        {
            demos = DemosChecked;
            sources = SourcesChecked;
        }
        /// <summary>
        /// Null when the product has no licence, as for a product added without one.
        /// </summary>
        public EulaComponent GetEula(string productName, bool isRegistered)
        {
            string licence;
            if (!Licences.TryGetValue(productName, out licence))
                return null;
            return new EulaComponent(licence, "text of " + licence);
        }
        public void SetProducts(string[] products, string[] advancedOptions)
        {
            // Empty arrays join to empty text, so a call with no options records "SetProducts
            // Grid|".
            Calls.Add("SetProducts " + string.Join(",", products) + "|" + string.Join(",", advancedOptions));
        }

        /// <summary>
        /// Adds a product the engine offers; as no login passes, none is registered.
        /// </summary>
        public DxProduct AddProduct(string name, string licence = null, int sortIndex = 0, bool uncheckedByDefault = false)
        {
            // Not registered and not disabled; the description is the name followed by "
            // description".
            DxProduct product = new DxProduct(name, name, null, false, false, null, uncheckedByDefault) { SortIndex = sortIndex, Description = name + " description" };
            Products.Add(product);
            // Without a licence nothing is stored, and a later product of the same name overwrites
            // the entry.
            if (licence != null)
                Licences[name] = licence;
            return product;
        }
    }
}
