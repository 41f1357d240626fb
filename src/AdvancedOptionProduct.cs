/*
 * Describes an optional product: internal name, shown name, whether it starts checked, and an
 * optional tooltip text and link. All values are set only by the constructor.
 */
using System.Windows;
using WPF = InstallerWPFUI;

namespace InstallerWPFUI
{
    public class AdvancedOptionProduct
    {
        public AdvancedOptionProduct(string name, string displayName, bool isDefaultChecked, string tooltip = null, string tooltipURL = null)
        {
            Name = name;
            DisplayName = displayName;
            Tooltip = tooltip;
            TooltipURL = tooltipURL;
            IsDefaultChecked = isDefaultChecked;
        }
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string Tooltip { get; private set; }
        public string TooltipURL { get; private set; }
        public bool IsDefaultChecked { get; private set; }
    }
}
