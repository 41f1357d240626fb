/*
 * One advanced option in the chooser (such as demos or sources), with its tooltip.
 */
namespace InstallerWPFUI
{
    public class AdvancedOptionItemView : ProductItemViewBase
    {
        public AdvancedOptionItemView(string name, string displayName, TextWithLinksViewModel tooltip)
            : base(name, displayName)
        {
            Tooltip = tooltip;
        }
    }
}
