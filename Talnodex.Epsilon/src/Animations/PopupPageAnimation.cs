/*
 * Popup page animation preset that centres the page both ways. It enters from 1.2 scale over 400
 * ms with SinOut easing and leaves toward 0.8 scale over 300 ms with SinIn easing.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Animations
{
    public class PopupPageAnimation : ScaleAnimation
    {
        public PopupPageAnimation()
        {
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;

            ScaleIn = 1.2;
            ScaleOut = 0.8;

            DurationIn = 400;
            DurationOut = 300;

            EasingIn = Easing.SinOut;
            EasingOut = Easing.SinIn;

            // Also animates the background overlay along with the page.
            HasBackgroundAnimation = true;
        }
    }
}
