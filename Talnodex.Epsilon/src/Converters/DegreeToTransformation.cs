/*
 * Binding converter that turns a rotation angle into the list of FFImageLoading transformations an
 * image view applies. A view bound to this converter gets either one rotation or none.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Talnodex.Epsilon.Converters
{
    public class DegreeToTransformation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var transformations = new List<ITransformation>();
            if (value != null)
            {
                double degree = System.Convert.ToDouble(value);
                transformations.Add(new RotateTransformation(degree, true, true));
            }
            return transformations;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Supports one-way bindings only; any reverse conversion throws.
            throw new NotImplementedException("ConvertBack");
        }
    }
}
