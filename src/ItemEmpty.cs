/*
 * A blank slot of the product list and the base of every product list item; BindingList turns the
 * change notices of its subclasses into ItemChanged.
 */
namespace InstallerWPFUI
{
    public class ItemEmpty : ObservableObject
    {
    }
}
