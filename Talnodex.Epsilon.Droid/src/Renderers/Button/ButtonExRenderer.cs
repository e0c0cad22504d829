using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Talnodex.Epsilon.Renderers.Button;

[assembly: ExportRenderer(typeof(ButtonEx), typeof(Talnodex.Epsilon.Droid.Renderers.Button.ButtonExRenderer))]

namespace Talnodex.Epsilon.Droid.Renderers.Button
{
    /// <summary>
    /// Draws the Forms button through a ButtonDrawable bound to the ButtonEx element, replacing the
    /// native background.
    /// </summary>
    public class ButtonExRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            var androidButton = Control;

            // Control is null until the native view exists, so there is nothing to restyle yet.
            if (androidButton == null)
            {
                return;
            }
            androidButton.SetBackground(new ButtonDrawable() { Button = Element as ButtonEx });
        }
    }
}
