/*
 * ProgressBar subclass that adds a bindable bar color, defaulting to Color.Accent, and an
 * indeterminate flag, defaulting to false; both bind two-way by default.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.ProgressBar
{
    public class ProgressBarEx : global::Xamarin.Forms.ProgressBar
    {
        public static readonly BindableProperty BarColorProperty = BindableProperty.Create(nameof(BarColor),
           typeof(Color),
           typeof(ProgressBarEx),
           defaultValue: Color.Accent,
           defaultBindingMode: BindingMode.TwoWay);

        public Color BarColor
        {
            get { return (Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        /// <summary>
        /// Only the value is stored here; this class itself does not animate anything or alter
        /// Progress when the flag changes.
        /// </summary>
        public static readonly BindableProperty IndeterminateProperty = BindableProperty.Create(nameof(Indeterminate),
          typeof(bool),
          typeof(ProgressBarEx),
          defaultValue: false,
          defaultBindingMode: BindingMode.TwoWay);

        public bool Indeterminate
        {
            get { return (bool)GetValue(IndeterminateProperty); }
            set { SetValue(IndeterminateProperty, value); }
        }
    }
}
