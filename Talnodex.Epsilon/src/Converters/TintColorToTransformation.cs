/*
 * Binding converter that turns a Color or hex string into a single FFImageLoading tint
 * transformation for an image view. It scales the colour's 0–1 channel values to the 0–255
 * integers the tint expects.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Converters
{
    public class TintColorToTransformation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var transformations = new List<ITransformation>();
            // Fallback for null or any value that is neither Color nor string.
            var color = Color.Default;
            if (value is Color)
            {
                color = (Color)value;
            }
            else if (value is string)
            {
                color = Color.FromHex((string)value);
            }
            // Convert.ToInt32 rounds half to even, so a channel of 0.5 becomes 127.5 and then 128.
            var R = System.Convert.ToInt32(color.R * 255);
            var G = System.Convert.ToInt32(color.G * 255);
            var B = System.Convert.ToInt32(color.B * 255);
            var A = System.Convert.ToInt32(color.A * 255);
            transformations.Add(new TintTransformation(R, G, B, A) { EnableSolidColor = true });
            return transformations;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Supports one-way bindings only; any reverse conversion throws.
            throw new NotImplementedException("ConvertBack");
        }
    }
}
