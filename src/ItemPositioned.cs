/*
 * A product list entry together with its grid cell.
 */
namespace InstallerWPFUI
{
    public class ItemPositioned
    {
        public ItemPositioned(ItemEmpty item, ItemPosition position)
        {
            Item = item;
            Position = position;
        }

        public ItemEmpty Item { get; private set; }
        public ItemPosition Position { get; private set; }
    }
}
