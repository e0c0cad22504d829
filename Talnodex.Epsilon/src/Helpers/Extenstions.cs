/*
 * Static extension helpers: a string shown as a toast through whichever toast notifier the
 * dependency service supplies, a byte count formatted in binary units, a stream read fully into a
 * byte array, and a color turned into hex text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Talnodex.Epsilon.Renderers;
using Talnodex.Epsilon.Services;
using Plugin.InAppBilling;
using System.Linq;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.IAP;

namespace Talnodex.Epsilon.Helpers
{
    public static class Extenstions
    {
        public static void ToToast(this string message, ToastNotificationType type = ToastNotificationType.Info, string title = null, float duration = 2.5f)
        {
            // Marshals onto the UI thread so that callers running on background tasks, such as the
            // billing catch blocks, can raise a toast.
            Device.BeginInvokeOnMainThread(() =>
           {
               // If no notifier is registered, Get yields null and the toast is skipped without
               // error; the title falls back to the upper-cased type name, e.g. Info gives INFO.
               DependencyService.Get<IToastNotifier>()?.Notify(type,
                title ?? type.ToString().ToUpper(),
                message,
                TimeSpan.FromSeconds(duration));
           });
        }

        public static string ToDisplaySize(this long fileSize)
        {
            string[] sizeNames = { "B", "KB", "MB", "GB", "TB" };
            double len = fileSize;
            int order = 0;
            // Divides by 1024 per step but stops at TB, so 1536 gives 1.50 KB and very large
            // values stay in TB; zero or negative sizes skip the loop and show as B.
            while (len >= 1024 && order < sizeNames.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            return String.Format("{0:0.00} {1}", len, sizeNames[order]);
        }
        public static byte[] ToBytes(this Stream input)
        {
            using (var ms = new MemoryStream())
            {
                // Copies from the stream's current position to its end; the input stream is left
                // open, and only the MemoryStream is disposed.
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
        public static string ToHex(this Color color)
        {
            // Gives eight lowercase hex digits in alpha, red, green, blue order; each 0 to 1
            // component is scaled to 0 to 255, so opaque red gives ffff0000.
            return $"{Convert.ToInt32(color.A * 255):x2}{Convert.ToInt32(color.R * 255):x2}{Convert.ToInt32(color.G * 255):x2}{Convert.ToInt32(color.B * 255):x2}";
        }
    }
}
