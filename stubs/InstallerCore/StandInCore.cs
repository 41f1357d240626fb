/*
 * A stand-in for the installer engine that loads this library (not the real engine). It answers
 * the wizard from core.json beside the program and, as a real engine does, calls the wizard back
 * from a worker thread for the calls that take time (login, pre-install check, install). It has no
 * licence server behind it, so it refuses every login and registration code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading;
using InstallerWPFUI;

namespace InstallerCore
{
    class StandInCore : ITransferToCore
    {
        private readonly ITransferToUI ui;
        private readonly CoreSettings settings;
        private readonly List<string> log = new List<string>();
        private InstallType installType;
        private string[] products = new string[0];

        public StandInCore(ITransferToUI ui)
        {
            this.ui = ui;
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "core.json"));
            var options = new JsonSerializerOptions();
            options.PropertyNameCaseInsensitive = true;
            settings = JsonSerializer.Deserialize<CoreSettings>(json, options);
        }

        public string GetInstallationCaption()
        {
            return settings.Caption;
        }

        public string GetInstallationAnnotation()
        {
            return settings.Annotation;
        }

        public string GetVersion()
        {
            return settings.Version;
        }

        public string GetWhatsNewLink()
        {
            return settings.WhatsNewLink;
        }

        public string GetUpdateWebInstallerLink()
        {
            return settings.UpdateWebInstallerLink;
        }

        public string GetOfflineInstallerLink()
        {
            return settings.OfflineInstallerLink;
        }

        public string GetGetStartedLink()
        {
            return settings.GetStartedLink;
        }

        public string GetRegistrationInformation()
        {
            return settings.RegistrationInformation;
        }

        public string GetDestination()
        {
            return settings.Destination;
        }

        public string GetProcessErrors()
        {
            return string.Empty;
        }

        public bool IsCombinedInstallation()
        {
            return settings.IsCombined;
        }

        public bool IsRegistered()
        {
            return false;
        }

        public bool IsRegistrationOnly()
        {
            return settings.IsRegistrationOnly;
        }

        public bool HasToolboxProblems()
        {
            return settings.HasToolboxProblems;
        }

        public bool IsShowProductsAsListForRegistered()
        {
            return settings.ShowProductsAsList;
        }

        public bool IsCanInstallRegistered()
        {
            return settings.CanInstallRegistered;
        }

        public bool IsDownloadFromWeb()
        {
            return settings.DownloadFromWeb;
        }

        public InstallState GetInstallState()
        {
            return (InstallState)Enum.Parse(typeof(InstallState), settings.InstallState);
        }

        public string[] GetIncompatibleVSNames()
        {
            return settings.IncompatibleNames;
        }

        public string[] GetProductNames()
        {
            var names = new List<string>();
            foreach (CoreSettings.ProductSettings product in settings.Products)
                names.Add(product.Name);
            return names.ToArray();
        }

        /// <summary>
        /// Keeps nothing: only the e-mail goes to the log.
        /// </summary>
        public void SetLogin(string email, string password)
        {
            LogError("SetLogin: " + email);
        }

        public void GetLogin(out string email, out string password)
        {
            email = string.Empty;
            password = string.Empty;
        }

        /// <summary>
        /// No licence server stands behind the stand-in, so every login answers that the server
        /// does not respond.
        /// </summary>
        public void ValidateLogin()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Thread.Sleep(1000);
                ui.ValidateLoginResult(LoginResult.ServerNotResponse);
            });
        }

        public bool ValidateRegistrationCode(string code)
        {
            return false;
        }

        public void SetInstallType(InstallType installType)
        {
            this.installType = installType;
            LogError("SetInstallType: " + installType);
        }

        public void SetDestination(string destination)
        {
            settings.Destination = destination;
            LogError("SetDestination: " + destination);
        }

        public InstallAvailability GetInstallAvailability(out string[] processes)
        {
            var running = new List<string>();
            foreach (string name in settings.BlockingProcesses)
            {
                if (Process.GetProcessesByName(name).Length > 0)
                    running.Add(name);
            }
            processes = running.ToArray();
            return running.Count > 0 ? InstallAvailability.PreventProcesses : InstallAvailability.OK;
        }

        public void ValidateBeforeInstall()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Thread.Sleep(500);
                ui.ValidateBeforeInstallFinish();
            });
        }

        public bool IsFewMemory(out string gbytes)
        {
            gbytes = settings.FewMemoryGBytes;
            return gbytes != null;
        }

        /// <summary>
        /// Reports a 100 MB download in 20 steps when downloading from the web, then the install in
        /// 20 steps, then finishes.
        /// </summary>
        public void Install()
        {
            LogError("Install: " + installType + " of " + string.Join(", ", products) + " to " + settings.Destination);
            bool download = settings.DownloadFromWeb;
            ThreadPool.QueueUserWorkItem(state =>
            {
                const int steps = 20;
                if (download)
                {
                    const int totalBytes = 100 * 1024 * 1024;
                    for (int i = 1; i <= steps; i++)
                    {
                        Thread.Sleep(150);
                        ui.SetProgressDownload(totalBytes / steps * i, totalBytes);
                    }
                }
                for (int i = 1; i <= steps; i++)
                {
                    Thread.Sleep(150);
                    ui.SetProgressInstall(i, steps);
                }
                ui.Finish();
            });
        }

        public void RiseProcessErrorResult(ProcessErrorResult result)
        {
            LogError("RiseProcessErrorResult: " + result);
        }

        public void GetDemos(out string[] names, out string[] links)
        {
            names = new string[settings.Demos.Count];
            links = new string[settings.Demos.Count];
            settings.Demos.Keys.CopyTo(names, 0);
            settings.Demos.Values.CopyTo(links, 0);
        }

        public void SaveLog(string fileName)
        {
            File.WriteAllLines(fileName, log);
        }

        public void LogError(string text)
        {
            log.Add(text);
        }

        public void Finish()
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// No product is registered: the stand-in installs trial products.
        /// </summary>
        public DxProduct[] GetProducts(bool isShowList)
        {
            bool isInstalled = GetInstallState() != InstallState.NotInstalled;
            var result = new List<DxProduct>();
            foreach (CoreSettings.ProductSettings p in settings.Products)
            {
                var product = new DxProduct(p.Name, p.DisplayName, p.ImageName, false, false, null, p.UncheckedByDefault);
                product.Description = p.Description;
                product.Includes = p.Includes;
                product.SortIndex = p.SortIndex;
                product.IsSuite = p.IsSuite;
                product.Childs = p.Childs;
                product.IsInstalled = isInstalled;
                result.Add(product);
            }
            return result.ToArray();
        }

        public void GetDemosSourcesChecked(out bool demos, out bool sources)
        {
            demos = settings.DemosChecked;
            sources = settings.SourcesChecked;
        }

        public EulaComponent GetEula(string productName, bool isRegistered)
        {
            foreach (CoreSettings.ProductSettings p in settings.Products)
            {
                if (p.Name == productName && p.Eula != null)
                    return new EulaComponent(p.Eula, settings.Eulas[p.Eula]);
            }
            return null;
        }

        public void SetProducts(string[] products, string[] advancedOptions)
        {
            this.products = products;
            LogError("SetProducts: " + string.Join(", ", products) + "; options: " + string.Join(", ", advancedOptions));
        }
    }
}
