// Stand-in for Plugin.Media (CrossMedia): the gallery picker takes the newest photo of the stand-in device's gallery and compresses it with SkiaSharp.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Plugin.Media.Abstractions;
using SkiaSharp;
using StandIn;

namespace Plugin.Media.Abstractions
{
    /// <summary>The app casts stored ints 0..4 to this, so the order matters.</summary>
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        /// <summary>Percent of the original size, used with PhotoSize.Custom.</summary>
        public int CustomPhotoSize { get; set; } = 100;

        /// <summary>JPEG quality, 0..100.</summary>
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaPicker Current { get; } = new MediaPicker();
    }

    public class MediaPicker
    {
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".webp" };

        /// <summary>
        /// Picks the newest image in the gallery, scales it by the options' size and writes it as
        /// a JPEG at their quality into a new file in the app's cache. Null when the gallery has
        /// no image, as when the user cancels. The gallery photo stays.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            options = options ?? new PickMediaOptions();
            var photos = Directory.GetFiles(StandInDevice.Gallery, "*", SearchOption.AllDirectories)
                .Where(p => ImageExtensions.Contains(Path.GetExtension(p).ToLowerInvariant()))
                .OrderByDescending(File.GetLastWriteTimeUtc);

            foreach (var photo in photos)
            {
                using (var original = SKBitmap.Decode(photo))
                {
                    if (original == null)
                        continue;   // not a readable image: the gallery would not show it

                    var percent = Percent(options);
                    var width = Math.Max(1, (int)Math.Round(original.Width * percent / 100.0));
                    var height = Math.Max(1, (int)Math.Round(original.Height * percent / 100.0));
                    var quality = Math.Max(0, Math.Min(100, options.CompressionQuality));
                    var target = UniqueName.For(Path.Combine(StandInDevice.Cache, Path.GetFileNameWithoutExtension(photo) + ".jpg"));

                    using (var scaled = original.Resize(original.Info.WithSize(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
                    using (var stream = File.Create(target))
                    {
                        scaled.Encode(stream, SKEncodedImageFormat.Jpeg, quality);
                    }
                    return Task.FromResult(new MediaFile(target));
                }
            }
            return Task.FromResult<MediaFile>(null);
        }

        static int Percent(PickMediaOptions options)
        {
            switch (options.PhotoSize)
            {
                case PhotoSize.Small:
                    return 25;
                case PhotoSize.Medium:
                    return 50;
                case PhotoSize.Large:
                    return 75;
                case PhotoSize.Custom:
                    return Math.Max(1, Math.Min(100, options.CustomPhotoSize));
                default:
                    return 100;
            }
        }
    }
}
