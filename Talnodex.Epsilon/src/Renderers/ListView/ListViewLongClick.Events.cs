/*
 * Callback signature for a list view long press, passing the pressed item.
 */
namespace Talnodex.Epsilon.Renderers.ListView
{
    public delegate void ListViewLongClicked(object sender, object item);
}
