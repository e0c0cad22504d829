using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.View
{
    /// <summary>
    /// An icon image tinted with Foreground. Tag carries the Id of the item the icon belongs to.
    /// </summary>
    public class IconView : Image
    {
        public static readonly BindableProperty ForegroundProperty = BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(IconView), Color.Default);
        public static readonly BindableProperty TagProperty = BindableProperty.Create(nameof(Tag), typeof(string), typeof(IconView), default(string));

        public Color Foreground
        {
            get { return (Color)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public string Tag
        {
            get { return (string)GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }
    }
}
