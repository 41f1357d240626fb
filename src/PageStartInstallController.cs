/*
 * Builds the start page models: a single-product page and an update page with a what's-new link,
 * both with a formatted version, plus a universal trial page with default contents.
 */
namespace InstallerWPFUI
{
    public class PageStartInstallController
    {
        public PageStartInstallViewModel GetViewSingleModel(string title, string annotation, string version)
        {
            return new PageStartInstallSingleViewModel(title, annotation, Helpers.MainHelper.GetVersionString(version));
        }

        public PageStartInstallUpdateViewModel GetUpdateViewModel(string title, string version, string whatsNewLink)
        {
            return new PageStartInstallUpdateViewModel(title, Helpers.MainHelper.GetVersionString(version), whatsNewLink);
        }

        public PageStartInstallViewModel GetViewUniversalTrialModel()
        {
            return new PageStartInstallViewModel();
        }
    }
}
