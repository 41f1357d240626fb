/*
 * Base of the start pages (install, update, modify): the title, the annotation and the version
 * shown at the top.
 */
namespace InstallerWPFUI
{
    public abstract class PageStartInstallViewModelBase : ObservableObject
    {
        protected PageStartInstallViewModelBase(string title, string annotation, string version)
        {
            Title = title;
            Annotation = annotation;
            Version = version;
        }

        public string Title { get; private set; }
        public string Annotation { get; private set; }
        public string Version { get; private set; }
    }
}
