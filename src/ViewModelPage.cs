/*
 * Pairs a page view model type with the builder of the control that shows it.
 */
using System;

namespace InstallerWPFUI
{
    public class ViewModelPage
    {
        public ViewModelPage(CreatePageControl createPage, Type viewModelType)
        {
            CreatePage = createPage;
            ViewModelType = viewModelType;
        }

        public CreatePageControl CreatePage { get; private set; }
        public Type ViewModelType { get; private set; }
    }
}
