/*
 * ScrollView subclass that adds two-way bindable switches for the vertical and horizontal scroll
 * bars, both defaulting to true.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.ScrollView
{
  public class ScrollViewEx : global::Xamarin.Forms.ScrollView
  {
    /// <summary>
    /// Declared without new, unlike ListViewEx; the values are only stored, and nothing in this
    /// class applies them to the scroll bars.
    /// </summary>
    public static readonly BindableProperty VerticalScrollBarEnabledProperty = BindableProperty.Create(
     propertyName: nameof(VerticalScrollBarEnabled),
     returnType: typeof(bool),
     declaringType: typeof(ScrollViewEx),
     defaultValue: true,
     defaultBindingMode: BindingMode.TwoWay);

    public bool VerticalScrollBarEnabled
    {
      get { return (bool)GetValue(VerticalScrollBarEnabledProperty); }
      set { SetValue(VerticalScrollBarEnabledProperty, value); }
    }
    public static readonly BindableProperty HorizontalScrollBarEnabledProperty = BindableProperty.Create(
      propertyName: nameof(HorizontalScrollBarEnabled),
      returnType: typeof(bool),
      declaringType: typeof(ScrollViewEx),
      defaultValue: true,
      defaultBindingMode: BindingMode.TwoWay);

    public bool HorizontalScrollBarEnabled
    {
      get { return (bool)GetValue(HorizontalScrollBarEnabledProperty); }
      set { SetValue(HorizontalScrollBarEnabledProperty, value); }
    }
  }
}
