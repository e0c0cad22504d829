using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.View
{
    /// <summary>
    /// The round add button; Clicked and IsVisible come from Button.
    /// </summary>
    public class FloatingActionButtonView : Xamarin.Forms.Button
    {
        public string ImageName { get; set; }

        public Color ColorNormal { get; set; }

        public Color ColorPressed { get; set; }

        public Color ColorRipple { get; set; }
    }
}
