using System;
using System.IO;
using System.Threading.Tasks;
using Android.Views;
using SkiaSharp;
using StandIn;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.Interfaces;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Talnodex.Epsilon.Tests
{
    public class DeviceServicesTests
    {
        public DeviceServicesTests()
        {
            _ = TestApp.Server;
        }

        static string Pdf(params PageSize[] pages)
        {
            var builder = new PdfDocumentBuilder();
            foreach (var size in pages)
                builder.AddPage(size, size != PageSize.A5);
            var path = Path.Combine(TestApp.Device, Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(path, builder.Build());
            return path;
        }

        [Fact]
        public void AndroidDevice_KeepsBrightness_ReadsTheManifest_AndFollowsTheRotation()
        {
            var device = DependencyService.Get<IDevice>();

            device.Brightness = 120;
            device.BrightnessMode = 1;
            Assert.Equal((120, 1), (device.Brightness, device.BrightnessMode));
            Assert.Equal((1, "1.0", "com.talnodex.epsilon"), (device.VersionCode, device.VersionName, device.PackageName));
            Assert.Equal(DeviceOrientations.Portrait, device.Orientation);
            Phone.Rotation = SurfaceOrientation.Rotation90;
            try
            {
                Assert.Equal(DeviceOrientations.Landscape, device.Orientation);
            }
            finally
            {
                Phone.Rotation = SurfaceOrientation.Rotation0;
            }
            device.SetStatusBarColor(Color.Red);
            Assert.Equal(Color.Red.ToAndroid(), Phone.StatusBarColor);
        }

        [Fact]
        public void FileService_KeepsOneRootFolder_AndReadsSizeAndDate()
        {
            var files = DependencyService.Get<IFileService>();
            var path = Path.Combine(files.RootFolder.Path, "size.txt");
            File.WriteAllText(path, "12345");

            Assert.Same(files.RootFolder, files.RootFolder);
            Assert.Equal(TestApp.AppFolder, files.RootFolder.Path);
            Assert.Equal(5, files.GetFileSize(path));
            Assert.InRange(files.GetLastModified(path), File.GetLastWriteTime(path).AddSeconds(-1), File.GetLastWriteTime(path).AddSeconds(1));
            Assert.Equal(0, files.GetFileSize(path + ".missing"));
        }

        [Fact]
        public void FileService_StartsNothing_ForAnEmptyPathOrAMissingFile()
        {
            var files = DependencyService.Get<IFileService>();
            var started = Phone.StartedIntents.Count;

            files.OpenFile(string.Empty);
            files.OpenFile(Path.Combine(TestApp.AppFolder, "missing.jpg"));
            files.SendFile(string.Empty);
            files.SendFile(Path.Combine(TestApp.AppFolder, "missing.jpg"));

            Assert.Equal(started, Phone.StartedIntents.Count);
        }

        [Fact]
        public void PdfService_CountsPages_AndTellsTheOrientationOfTheFirst()
        {
            var pdf = DependencyService.Get<IPdfService>();

            var portrait = pdf.GetPdfInfo(Pdf(PageSize.A4, PageSize.A4, PageSize.A5));
            var landscape = pdf.GetPdfInfo(Pdf(PageSize.A5));

            Assert.Equal((3, PdfMode.Portrait), (portrait.PageCount, portrait.PdfMode));
            Assert.Equal((1, PdfMode.Landscape), (landscape.PageCount, landscape.PdfMode));
        }

        [Fact]
        public async Task PdfService_WritesAThumbnail_ThatFitsTheViewAtTheDensity()
        {
            var thumbnail = await DependencyService.Get<IPdfService>().CreateThumbnail(Pdf(PageSize.A4), 0, 100, 100);

            Assert.Equal(TestApp.AppFolder, Path.GetDirectoryName(thumbnail));
            using (var codec = SKCodec.Create(thumbnail))
            {
                Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
                Assert.Equal((141, 200), (codec.Info.Width, codec.Info.Height));
            }
        }

        [Fact]
        public async Task ToastNotifier_ShowsTheMessageAsAToast()
        {
            var message = "toast " + Guid.NewGuid();

            message.ToToast();

            await TestApp.Until(() => Phone.LastToast == message);
        }
    }
}
