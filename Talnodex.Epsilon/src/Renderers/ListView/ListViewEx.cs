/*
 * ListView subclass with bindable scroll-bar switches, element recycling fixed in its constructor,
 * and an ItemLongClicked event raised through OnLongClicked.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.ListView
{
    public class ListViewEx : global::Xamarin.Forms.ListView
    {
        /// <summary>
        /// Declared with new, so these hide any inherited members of the same name and are seen
        /// only through a ListViewEx reference; both default to true.
        /// </summary>
        public static new readonly BindableProperty VerticalScrollBarEnabledProperty = BindableProperty.Create(
         propertyName: nameof(VerticalScrollBarEnabled),
         returnType: typeof(bool),
         declaringType: typeof(ListViewEx),
         defaultValue: true,
         defaultBindingMode: BindingMode.TwoWay);

        public new bool VerticalScrollBarEnabled
        {
            get { return (bool)GetValue(VerticalScrollBarEnabledProperty); }
            set { SetValue(VerticalScrollBarEnabledProperty, value); }
        }
        public new static readonly BindableProperty HorizontalScrollBarEnabledProperty = BindableProperty.Create(
          propertyName: nameof(HorizontalScrollBarEnabled),
          returnType: typeof(bool),
          declaringType: typeof(ListViewEx),
          defaultValue: true,
          defaultBindingMode: BindingMode.TwoWay);

        public new bool HorizontalScrollBarEnabled
        {
            get { return (bool)GetValue(HorizontalScrollBarEnabledProperty); }
            set { SetValue(HorizontalScrollBarEnabledProperty, value); }
        }

        public event ListViewLongClicked ItemLongClicked;

        /// <summary>
        /// RecycleElement reuses cell views as rows scroll, so cell content must come from bindings
        /// to the current item.
        /// </summary>
        public ListViewEx()
            : base(ListViewCachingStrategy.RecycleElement)
        { }

        /// <summary>
        /// Raises ItemLongClicked with the pressed item; with no subscriber nothing happens.
        /// </summary>
        public void OnLongClicked(object item)
        {
            ItemLongClicked?.Invoke(this, item);
        }
    }
}
