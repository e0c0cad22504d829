/*
 * A Xamarin.Forms view holding bindable Checked and Text values; OnCheckedChange updates Checked
 * and raises CheckedChange only when the state actually differs.
 */
using System;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Renderers.View
{
    public class RadioButtonEx : Xamarin.Forms.View
    {
        /// <summary>
        /// Checked defaults to false and Text to an empty string, both with one-way binding.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create("Checked", typeof(bool), typeof(RadioButtonEx), false, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(RadioButtonEx), string.Empty, BindingMode.OneWay);

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            set { SetValue(CheckedProperty, value); }
            get { return (bool)GetValue(CheckedProperty); }
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }
        
        public void OnCheckedChange(bool isChecked)
        {
            // Calling again with the current state does nothing, so no duplicate event fires.
            if (Checked != isChecked)
            {
                // Set before raising, so handlers read the new state.
                Checked = isChecked;
                if (CheckedChange != null)
                    CheckedChange(this, new CheckedChangeEventArgs(Checked));
            }
        }
    }    
}
