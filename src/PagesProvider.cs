/*
 * Gives the page control for a view model. The pages handed to the constructor are looked at
 * first, then one entry for each page view model, the most derived type first (the destination
 * page before the licence page it extends). The first entry whose type the view model is an
 * instance of builds a new control, and the view model becomes its DataContext. A null view model
 * gives null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace InstallerWPFUI
{
    public class PagesProvider : IPagesProvider
    {
        List<ViewModelPage> pages = new List<ViewModelPage>();

        public PagesProvider(ViewModelPage[] pages)
        {
            this.pages.AddRange(pages);
            Add(() => new PageStartInstall(), typeof(PageStartInstallSingleViewModel));
            Add(() => new PageStartInstall(), typeof(PageStartInstallViewModel));
            Add(() => new PageStartInstallUpdate(), typeof(PageStartInstallUpdateViewModel));
            Add(() => new PageModify(), typeof(PageModifyViewModel));
            Add(() => new PageRegisterManually(), typeof(PageRegisterManuallyViewModel));
            Add(() => new PageMessage(), typeof(PageMessageViewModel));
            Add(() => new PageIncompatibleVisualStudio(), typeof(PageIncompatibleVisualStudioViewModel));
            Add(() => new PageChooseProductsCards(), typeof(ChooseProductsCardsViewModel));
            Add(() => new PageChooseProductsList(), typeof(ChooseProductsListViewModel));
            Add(() => new PageDestination(), typeof(PageDestinationViewModel));
            Add(() => new EulaControl(), typeof(PageEulaViewModel));
            Add(() => new PageActiveProcesses(), typeof(PageActiveProcessesViewModel));
            Add(() => new PageProcess(), typeof(PageProcessViewModel));
            Add(() => new PageQuestion(), typeof(PageQuestionViewModel));
            Add(() => new PageDownloadError(), typeof(PageDownloadErrorViewModel));
            Add(() => new PageComplete(), typeof(PageCompleteViewModel));
        }

        void Add(CreatePageControl createPage, Type viewModelType)
        {
            pages.Add(new ViewModelPage(createPage, viewModelType));
        }

        public UserControl GetPage(object viewModel)
        {
            if (viewModel == null)
                return null;
            foreach (ViewModelPage page in pages)
            {
                if (page.ViewModelType.IsInstanceOfType(viewModel))
                {
                    UserControl control = page.CreatePage();
                    control.DataContext = viewModel;
                    return control;
                }
            }
            return null;
        }
    }
}
