/*
 * Drives the install progress page and builds the download line of text. GetViewModel builds the
 * view model once and, when downloading, starts a one-second timer. SetProgress then feeds values
 * in, and each download value is recorded with its time to work out a speed. The timer republishes
 * the latest text; if no new value arrived since the last tick, it records the same value again so
 * the speed falls while the download stalls. Reaching the maximum stops the timer and shows the
 * completion text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Timers;
using InstallerUIEngine.Properties;
namespace InstallerWPFUI
{
    public class PageProcessViewModelController
    {
        PageProcessViewModel viewModel;
        Timer downloadInfoUpdateTimer;
        InstallType installType;
        bool isDownload;
        /// <summary>
        /// Parallel lists: entry i of each holds one sample's time and its downloaded megabytes.
        /// </summary>
        List<DateTime> lastCheckTimes = new List<DateTime>();
        List<double> lastCheckDownloadDatas = new List<double>();
        string currentDownloadInfoText = string.Empty;

        /// <summary>
        /// Speed is measured over at least this many megabytes.
        /// </summary>
        const int speedTestIntervalMB = 3;

        public PageProcessViewModelController(InstallType installType, bool isDownload)
        {
            this.installType = installType;
            this.isDownload = isDownload;
        }

        /// <summary>
        /// Must be called before SetProgress, which reads the cached view model.
        /// </summary>
        public PageProcessViewModel GetViewModel()
        {
            if (viewModel != null)
                return viewModel;
            ProgressViewModel progressDownload = null;
            ProgressViewModel progressInstall = new ProgressViewModel(GetInstallTitle(installType));
            if (isDownload)
            {
                progressDownload = new ProgressViewModel(Resources.pageProcess_DownloadProcessText);
                StartUpdateDownloadInfo();
            }
            viewModel = new PageProcessViewModel(progressInstall, progressDownload);
            return viewModel;
        }

        /// <summary>
        /// Runs on a thread-pool thread from the timer's Elapsed event; nothing is shown until some
        /// bytes have arrived, and nothing once they all have. It takes turns with SetProgress.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected void UpdateDownloadInfo()
        {
            if (viewModel.DownloadProgress.Value == 0 || viewModel.DownloadProgress.Value == viewModel.DownloadProgress.MaxValue)
                return;
            if (viewModel.DownloadInfo == currentDownloadInfoText)
                ProcessCheckDownloadSpeed(viewModel.DownloadProgress.Value);
            viewModel.DownloadInfo = currentDownloadInfoText;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetProgress(ProgressAction action, int value, int maxValue)
        {
            // Download progress is ignored on a page built without a download.
            if (action == ProgressAction.Download && !viewModel.IsDownload)
                return;
            ProgressViewModel progressViewModel = action == ProgressAction.Download ? viewModel.DownloadProgress : viewModel.InstallProgress;
            progressViewModel.MaxValue = maxValue;
            progressViewModel.Value = value;

            if (action == ProgressAction.Download)
            {
                ProcessCheckDownloadSpeed(value);
                // Only an exact match with the maximum stops the timer.
                if (value == maxValue)
                {
                    FinishUpdateDownloadInfo();
                    viewModel.DownloadInfo = Resources.pageInstallProcess_ProgressCompleteText;
                }
            }
        }

        protected virtual void FinishUpdateDownloadInfo()
        {
            downloadInfoUpdateTimer.Stop();
        }

        protected virtual void StartUpdateDownloadInfo()
        {
            downloadInfoUpdateTimer = new Timer();
            downloadInfoUpdateTimer.Interval = 1000;
            downloadInfoUpdateTimer.Elapsed += (s, e) => UpdateDownloadInfo();
            downloadInfoUpdateTimer.Start();
        }

        void ProcessCheckDownloadSpeed(int newDownloadedValue)
        {
            double newDownloadedValueMB = newDownloadedValue / 1048576.0;
            UpdateDownloadHistory(newDownloadedValueMB, DateTime.Now);
            if (lastCheckDownloadDatas.Count < 2) return;
            // Walks back from the newest sample to the first one at least 3 MB behind it, then
            // divides the size difference by the time between the two. Example: newest 10 MB at 5
            // s and a sample of 6.5 MB at 3 s give 3.5 MB over 2000 ms, which is 1.75 MB/s. With
            // no such sample the speed is 0 and no speed is shown.
            for (int i = lastCheckDownloadDatas.Count - 1; i >= 0; i--)
            {
                double newDownloadedSize = (newDownloadedValueMB - lastCheckDownloadDatas[i]);
                if (newDownloadedSize >= speedTestIntervalMB)
                {
                    double msec = (lastCheckTimes[lastCheckTimes.Count - 1] - lastCheckTimes[i]).TotalMilliseconds;
                    double downloadSpeed = newDownloadedSize / msec * 1000;
                    FillDownloadInfo(downloadSpeed, viewModel.DownloadProgress.Value, viewModel.DownloadProgress.MaxValue);
                    return;
                }
            }
            FillDownloadInfo(0, viewModel.DownloadProgress.Value, viewModel.DownloadProgress.MaxValue);
        }

        protected virtual void UpdateDownloadHistory(double newDownloadedValueMB, DateTime dateTime)
        {
            lastCheckDownloadDatas.Add(newDownloadedValueMB);
            lastCheckTimes.Add(dateTime);
        }

        void FillDownloadInfo(double downloadSpeedMB, double downloadedValueBytes, double downloadedMaxBytes)
        {
            string downloadSpeedText = downloadSpeedMB == 0 ? String.Empty : string.Format(", {0}", GetBandwidthText(downloadSpeedMB));
            // For 5242880 of 104857600 bytes this gives 5 of 100MB, and with a speed of 1.75 the
            // full text is 5 of 100MB, 1.75 MB/s.
            string downloadProgressText = String.Format("{0:0} of {1:0}MB", downloadedValueBytes / 1048576.0, downloadedMaxBytes / 1048576.0);
            currentDownloadInfoText = string.Format("{0}{1}", downloadProgressText, downloadSpeedText);
        }

        public static string GetBandwidthText(double megabytes)
        {
            // Below 0.9 MB/s the value is shown as whole kilobytes, so 0.5 gives 512 kB/s;
            // otherwise it is shown with two decimals, using the installed UI culture's separator.
            if (megabytes < 0.9)
                return string.Format("{0:0} kB/s", megabytes * 1024.0);
            else
                return string.Format(CultureInfo.InstalledUICulture, "{0:0.00} MB/s", megabytes);
        }

        string GetInstallTitle(InstallType installType)
        {
            switch (installType)
            {
                case InstallType.Modify:
                    return Resources.pageProcess_ModifyProcessText;
                case InstallType.Repair:
                    return Resources.pageProcess_RepairProcessText;
                case InstallType.Remove:
                    return Resources.pageProcess_RemoveProcessText;
                case InstallType.Update:
                    return Resources.pageProcess_UpdateProcessText;
                case InstallType.Install:
                // Install and any value without a case, such as Register, share the install title.
                default:
                    return Resources.pageProcess_InstallProcessText;
            }
        }
    }
}
