using Android.Graphics;
using Android.Graphics.Drawables;
using Talnodex.Epsilon.Renderers.Button;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Talnodex.Epsilon.Droid.Renderers.Button
{
    /// <summary>
    /// Paints the ButtonEx background: its background colour filled and its border stroked, both
    /// with the button's corner radius; sizes are in dp, scaled to the screen's pixels.
    /// </summary>
    public class ButtonDrawable : Drawable
    {
        public ButtonEx Button { get; set; }

        public override int Opacity => -3; // PixelFormat.Translucent: the rounded corners are see-through.

        public override void Draw(Canvas canvas)
        {
            if (Button == null)
                return;

            var density = Forms.Context.Resources.DisplayMetrics.Density;
            var borderWidth = (float)Button.BorderWidth * density;
            var radius = Button.CornerRadius * density;

            // The stroke is centred on the edge, so the rectangle is inset by half of it to keep the
            // border inside the bounds.
            var rect = new RectF(Bounds);
            rect.Inset(borderWidth / 2, borderWidth / 2);

            using (var paint = new Paint { AntiAlias = true })
            {
                paint.SetStyle(Paint.Style.Fill);
                paint.Color = Button.BackgroundColor.ToAndroid();
                canvas.DrawRoundRect(rect, radius, radius, paint);

                if (borderWidth > 0)
                {
                    paint.SetStyle(Paint.Style.Stroke);
                    paint.StrokeWidth = borderWidth;
                    paint.Color = Button.BorderColor.ToAndroid();
                    canvas.DrawRoundRect(rect, radius, radius, paint);
                }
            }
        }

        public override void SetAlpha(int alpha) { }

        public override void SetColorFilter(ColorFilter colorFilter) { }
    }
}
