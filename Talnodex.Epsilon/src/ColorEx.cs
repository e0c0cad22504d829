/*
 * Supplies the app's primary and darker primary colors, parsing the public hex strings on every
 * read, so reassigning a string changes later reads.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon
{
    public class ColorEx
    {
        public static string PrimaryHex = "#00BCD4";
        public static string PrimaryDarkHex = "#0097A7";

        public static Color Primary
        {
            get
            {
                return Color.FromHex(PrimaryHex);
            }
        }

        public static Color PrimaryDark
        {
            get
            {
                return Color.FromHex(PrimaryDarkHex);
            }
        }
    }
}
