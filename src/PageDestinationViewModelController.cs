/*
 * Builds the destination page with its licences and handles its Browse button: a folder dialog
 * starting at the current path, whose chosen folder becomes the destination when confirmed.
 */
using System;
using System.Collections.Generic;

namespace InstallerWPFUI
{
    public class PageDestinationViewModelController
    {
        public PageDestinationViewModel GetViewModel(List<EulaComponent> eulas, string destinationPath)
        {
            var viewModel = new PageDestinationViewModel(eulas, destinationPath);
            viewModel.OnBrowse += ViewModel_OnBrowse;
            return viewModel;
        }

        void ViewModel_OnBrowse(object sender, EventArgs e)
        {
            // The sender must be the PageDestinationViewModel that raised OnBrowse.
            var viewModel = (PageDestinationViewModel)sender;
            var folderDialog = new Microsoft.Win32.OpenFolderDialog();
            folderDialog.InitialDirectory = viewModel.DestinationPath;
            bool? result = folderDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                viewModel.DestinationPath = folderDialog.FolderName;
            }
        }
    }
}
