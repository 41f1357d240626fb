/*
 * The grid cell of a product list entry.
 */
namespace InstallerWPFUI
{
    public class ItemPosition
    {
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
    }
}
