/*
 * Builds the modify page model. In remove-only mode the annotation and version are blank and
 * register, modify and repair are all off; otherwise register and modify follow the caller's
 * flags.
 */
namespace InstallerWPFUI
{
    public class PageModifyController
    {
        public PageModifyViewModel GetViewModel(string title, string version, bool removeOnly, bool canModify, bool canRegister)
        {
            string annotation = "Modify your installation or remove DevExpress products from your computer.";
            return new PageModifyViewModel(title, removeOnly ? string.Empty : annotation, removeOnly ? string.Empty : Helpers.MainHelper.GetVersionString(version))
            {
                CanRegister = !removeOnly && canRegister,
                CanModify = !removeOnly && canModify,
                CanRepair = !removeOnly
            };
        }
    }
}
