/*
 * The start page of a single-product installer: the product's own title, annotation and version.
 */
namespace InstallerWPFUI
{
    public class PageStartInstallSingleViewModel : PageStartInstallViewModel
    {
        public PageStartInstallSingleViewModel(string title, string annotation, string version)
            : base(title, annotation, version)
        {
        }
    }
}
