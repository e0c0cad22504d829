using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Talnodex.Epsilon.Converters;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Talnodex.Epsilon.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void Settings_GiveTheirDefaults_AndKeepAStoredValue()
        {
            var device = Environment.GetEnvironmentVariable("STANDIN_DEVICE");
            Environment.SetEnvironmentVariable("STANDIN_DEVICE", Path.Combine(Path.GetTempPath(), "epsilon-fresh-" + Guid.NewGuid().ToString("N")));
            try
            {
                Assert.Equal("[]", Settings.Items);
                Assert.True(Settings.HasAds);
                Assert.False(Settings.IsUnlimited);
                Assert.Equal((int)CompressionLevel.Medium, Settings.CompressLevel);
                Assert.Equal(3, Settings.PhotoSize);

                Settings.CompressLevel = (int)CompressionLevel.Custom;
                Settings.HasAds = false;
                Assert.Equal(4, Settings.CompressLevel);
                Assert.False(Settings.HasAds);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STANDIN_DEVICE", device);
            }
        }

        [Fact]
        public void FileExtensions_MatchAnyCase_AndDefaultIconFallsBackToEmpty()
        {
            Assert.True(FileExtensions.IsJpg(".JPEG"));
            Assert.True(FileExtensions.IsImage(".Png"));
            Assert.True(FileExtensions.IsZip(".rar"));
            Assert.False(FileExtensions.IsPdf(".jpg"));

            Assert.Equal("pdf", FileExtensions.DefaultIcon(".PDF"));
            Assert.Equal("image", FileExtensions.DefaultIcon(".jpg"));
            Assert.Equal("vsd", FileExtensions.DefaultIcon(".vsdx"));
            Assert.Equal(string.Empty, FileExtensions.DefaultIcon(".svg"));
            Assert.Equal(string.Empty, FileExtensions.DefaultIcon(".xyz"));
            Assert.Equal(string.Empty, FileExtensions.DefaultIcon(string.Empty));
        }

        [Fact]
        public void ToDisplaySize_StepsUpAt1024_AndStopsAtTerabytes()
        {
            Assert.Equal(string.Format("{0:0.00} B", 1023d), 1023L.ToDisplaySize());
            Assert.Equal(string.Format("{0:0.00} KB", 1d), 1024L.ToDisplaySize());
            Assert.Equal(string.Format("{0:0.00} TB", 2048d), (2048L << 40).ToDisplaySize());
        }

        [Fact]
        public void ToHex_PutsAlphaFirst()
        {
            Assert.Equal("80ff0000", Extenstions.ToHex(Color.FromRgba(255, 0, 0, 128)));
        }

        [Fact]
        public void ToBytes_ReadsTheWholeStream()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, new MemoryStream(new byte[] { 1, 2, 3 }).ToBytes());
        }

        [Fact]
        public void DegreeToTransformation_GivesAnEmptyListForNull_AndARotationForADegree()
        {
            var converter = new DegreeToTransformation();

            Assert.Empty((List<ITransformation>)converter.Convert(null, null, null, null));
            var rotation = Assert.IsType<RotateTransformation>(Assert.Single((List<ITransformation>)converter.Convert(90, null, null, null)));
            Assert.Equal(90, rotation.Degrees);
        }

        [Fact]
        public void TintColorToTransformation_TintsAlikeFromAHexStringAndAColor()
        {
            var converter = new TintColorToTransformation();

            var fromHex = (TintTransformation)((List<ITransformation>)converter.Convert("#00BCD4", null, null, null)).Single();
            var fromColor = (TintTransformation)((List<ITransformation>)converter.Convert(ColorEx.Primary, null, null, null)).Single();

            Assert.Equal(new[] { 0, 188, 212, 255 }, new[] { fromHex.R, fromHex.G, fromHex.B, fromHex.A });
            Assert.Equal(new[] { fromHex.R, fromHex.G, fromHex.B, fromHex.A }, new[] { fromColor.R, fromColor.G, fromColor.B, fromColor.A });
            Assert.True(fromHex.EnableSolidColor);
        }

        [Fact]
        public void SettingsViewModel_OffersFiveOptions_WithMediumChecked()
        {
            var viewModel = new SettingsViewModel();

            viewModel.LoadOptionsCommand.Execute(null);

            Assert.Equal(new[] { "Small", "Medium", "Large", "Full", "Custom" }, viewModel.Options.Select(o => o.Name));
            Assert.Equal("Medium", viewModel.Options.Single(o => o.Checked).Name);
            Assert.False(viewModel.IsBusy);
        }
    }
}
