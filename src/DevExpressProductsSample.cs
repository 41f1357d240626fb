/*
 * Holds product names as string constants and builds the two standard advanced options for demos
 * and sources.
 */
using System.Collections.Generic;

namespace InstallerWPFUI
{
    public static class DevExpressProductsSample
    {
        /// <summary>
        /// Plain name constants; several pairs differ only by a _Free suffix or a Basic and
        /// Complete variant.
        /// </summary>
        public const string ASP = "ASP.NET";
        public const string Blazor = "Blazor Components";

        public const string ASPNET = "ASP";
        public const string ASPFree = "ASP.NET_Free";
        public const string SL = "SL Components";

        public const string Win = "Windows Forms";
        public const string WinFree = "Windows Forms_Free";

        public const string WPF = "WPF Components";
        public const string WPFFree = "WPF Components_Free";

        public const string Xaf ="eXpressAppFramework";
        public const string XafSecurity ="eXpressAppFrameworkSecurity";

        public const string WinRT = "WinRT";
        public const string UWP = "UWP";

        public const string DevExtremeNew = "DevExtreme HTML JS";
        public const string DevExtremeASPMVC = "DevExtreme ASP.NET MVC Controls";

        public const string CodeRushRoslyn = "CodeRushRoslyn";

        public const string Dashboard = "Dashboard";

        public const string DocServer = "Docs";

        public const string OfficeFileAPI = "OfficeFileAPI";
        public const string OfficeFileAPIBasic = "OfficeFileAPIBasic";
        public const string OfficeFileAPIComplete = "OfficeFileAPIComplete";

        public const string Reporting = "XtraReports";
        public const string ReportingWeb = "XtraReportsWeb";
        public const string ReportingWin = "XtraReportsWin";
        public const string ReportingWpf = "XtraReportsWpf";
        public const string ReportingBlazor = "XtraReportsBlazor";

        /// <summary>
        /// Returns a new list on each call, Demos first and then Sources. Each has a resource
        /// display text and gets the caller's matching flag as its third constructor argument.
        /// </summary>
        public static List<AdvancedOptionProduct> GetDemosSources(bool demos, bool sources)
        {
            return new List<AdvancedOptionProduct>() {
                 new AdvancedOptionProduct("Demos", InstallerUIEngine.Properties.Resources.pageChooseComponentsAdvanced_DemoButton, demos),
                 new AdvancedOptionProduct("Sources", InstallerUIEngine.Properties.Resources.pageChooseComponentsAdvanced_SourcesButton, sources)
             };
        }
    }
}
