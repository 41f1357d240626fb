/*
 * Builds a text-with-link view model, e.g. a login error with its contact address or a product
 * option's tooltip with its web page.
 */
namespace InstallerWPFUI
{
    public class TextWithLinksViewModelController
    {
        public TextWithLinksViewModel CreateViewModel(string text, string link)
        {
            return new TextWithLinksViewModel(text, link);
        }
    }
}
