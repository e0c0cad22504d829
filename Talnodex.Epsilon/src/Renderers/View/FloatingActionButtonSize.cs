/*
 * Normal or mini size choice for a floating action button, marked Preserve.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talnodex.Epsilon.Renderers.View
{
    [Preserve(AllMembers = true)]
    public enum FloatingActionButtonSize
    {
        Normal, 
        Mini
    }
}
