/*
 * A text followed by an optional link (a web address or an e-mail address). OpenLinkCommand opens
 * the link through the shell, an e-mail address as mailto:; a failure is ignored.
 */
using System.Diagnostics;

namespace InstallerWPFUI
{
    public class TextWithLinksViewModel : ObservableObject
    {
        public TextWithLinksViewModel(string text, string link)
        {
            Text = text;
            Link = link;
        }

        public string Text { get; private set; }
        /// <summary>
        /// May be null or empty when the text has no link.
        /// </summary>
        public string Link { get; private set; }

        #region OpenLinkCommand
        public RelayCommand OpenLinkCommand { get { return new RelayCommand(OpenLinkExecute); } }
        void OpenLinkExecute(object obj)
        {
            try
            {
                string link = Link.Contains("@") && !Link.Contains("://") ? "mailto:" + Link : Link;
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
            }
            catch { }
        }
        #endregion
    }
}
