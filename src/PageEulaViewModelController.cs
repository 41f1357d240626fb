/*
 * Creates the license page view model directly from the license list.
 */
namespace InstallerWPFUI
{
    using System.Collections.Generic;

    public class PageEulaViewModelController
    {
        public PageEulaViewModel GetViewModel(List<EulaComponent> eulasComponents)
        {
            return new PageEulaViewModel(eulasComponents);
        }
    }
}
