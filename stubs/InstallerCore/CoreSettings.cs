/*
 * A stand-in for the installer engine that loads this library (not the real engine): the
 * settings the stand-in reads from core.json.
 */
using System.Collections.Generic;

namespace InstallerCore
{
    public class CoreSettings
    {
        public string Caption { get; set; }
        public string Annotation { get; set; }
        public string Version { get; set; }
        public string InstallState { get; set; }
        public bool IsCombined { get; set; }
        public bool IsRegistrationOnly { get; set; }
        public bool CanInstallRegistered { get; set; }
        public bool ShowProductsAsList { get; set; }
        public string WhatsNewLink { get; set; }
        public string UpdateWebInstallerLink { get; set; }
        public string OfflineInstallerLink { get; set; }
        public string GetStartedLink { get; set; }
        public string RegistrationInformation { get; set; }
        public string Destination { get; set; }
        public string[] IncompatibleNames { get; set; }
        public bool HasToolboxProblems { get; set; }
        /// <summary>
        /// Null means there is enough memory.
        /// </summary>
        public string FewMemoryGBytes { get; set; }
        public string[] BlockingProcesses { get; set; }
        public bool DownloadFromWeb { get; set; }
        public Dictionary<string, string> Demos { get; set; }
        public bool DemosChecked { get; set; }
        public bool SourcesChecked { get; set; }
        public ProductSettings[] Products { get; set; }
        public Dictionary<string, string> Eulas { get; set; }

        public class ProductSettings
        {
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public string Description { get; set; }
            public string[] Includes { get; set; }
            public int SortIndex { get; set; }
            public string ImageName { get; set; }
            public bool IsSuite { get; set; }
            public string[] Childs { get; set; }
            public bool UncheckedByDefault { get; set; }
            /// <summary>
            /// The licence name, a key of Eulas; null for none.
            /// </summary>
            public string Eula { get; set; }
        }
    }
}
