using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Talnodex.Epsilon.Tests
{
    public class ServiceClientTests
    {
        readonly ServiceViewModel _client = new ServiceViewModel();
        readonly string _deviceId = Guid.NewGuid().ToString();

        public ServiceClientTests()
        {
            _ = TestApp.Server;
        }

        string Stored(string content)
        {
            var name = Guid.NewGuid().ToString("N") + ".pdf";
            File.WriteAllText(Path.Combine(TestApp.Service.Folder, name), content);
            return name;
        }

        [Fact]
        public async Task UsageRule_AllowsOneUsePerFourHoursAndDevice()
        {
            Assert.Equal(0, await _client.CanProcess(_deviceId, "model", "1", "app"));

            await _client.MarkLastUsed(_deviceId, "model", "1", "app");

            Assert.InRange(await _client.CanProcess(_deviceId, "model", "1", "app"), 236, 240);
            Assert.Equal(0, await _client.CanProcess(Guid.NewGuid().ToString(), "model", "1", "app"));
            var lastUsed = DateTime.Parse(await _client.GetLastUsed(_deviceId, "model", "1", "app")).ToUniversalTime();
            Assert.InRange(lastUsed, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        }

        [Fact]
        public async Task InsertPurchase_IsRecordedWithItemAndStatus()
        {
            var id = await _client.InsertPurchase("Android", _deviceId, "model", "1", "app", "1", "unlimited", true);

            var record = TestApp.Service.Purchases.Single(p => p.Id == id);
            Assert.Equal(("unlimited", true, _deviceId), (record.Item, record.Status, record.DeviceId));
        }

        [Fact]
        public async Task DocumentCalls_AnswerTheirOutputNames_ForAnyFileName()
        {
            var input = Stored("%PDF-1.4 stand-in");
            var outputs = new[]
            {
                await _client.CompressFile(input), await _client.FlattenFile(input),
                await _client.MergeFile(new List<string> { input, input }), await _client.FetchPages(input, "1"),
                await _client.DeletePages(input, "1"), await _client.RotatePages(input, "1", "90"),
                await _client.ReorderPages(input, "1"), await _client.ExtractText(input), await _client.ExtractImage(input),
                await _client.EncryptPdf(input, "u", "o"), await _client.DecryptPdf(input, "u", "o"),
            };
            var converted = await _client.ConvertFile(input, "docx");
            var compressed = await _client.CompressFileWithResult(input);

            Assert.All(outputs.Append(converted).Append(compressed.File), name =>
            {
                Assert.NotEqual(input, name);
                Assert.True(File.Exists(Path.Combine(TestApp.Service.Folder, name)));
            });
            Assert.EndsWith(".docx", converted);
            Assert.Equal(new FileInfo(Path.Combine(TestApp.Service.Folder, compressed.File)).Length, compressed.Size);
            Assert.Null(await _client.CompressFile("missing.pdf"));

            var named = "Q&A #2.pdf";
            File.WriteAllText(Path.Combine(TestApp.Service.Folder, named), "%PDF-1.4 stand-in");
            Assert.NotNull(await _client.CompressFile(named));
            Assert.NotNull(await _client.MergeFile(new List<string> { named, input }));
        }

        [Fact]
        public async Task Calls_GiveNullAndZero_WhenNoServerAnswers()
        {
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                var client = new ServiceViewModel();
                Assert.Null(await client.GetLastUsed(_deviceId));
                Assert.Null(await client.CompressFileWithResult("a.pdf"));
                Assert.Equal(0, await client.CanProcess(_deviceId));
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
            }
        }

        [Fact]
        public async Task WebClientEx_UploadsWithProgress_AndDownloadsTheSameBytes()
        {
            var web = DependencyService.Get<IWebClientEx>();
            var files = new[] { Path.GetTempFileName(), Path.GetTempFileName() };
            File.WriteAllBytes(files[0], Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray());
            File.WriteAllText(files[1], "second");
            var uploadProgress = new List<int>();
            var downloadProgress = new List<double>();
            object uploaded = null;
            byte[] downloaded = null;
            UploadProgressChanged onUpload = (s, e) => uploadProgress.Add(e.ProgressPercentage);
            UploadFileCompleted onUploaded = (s, e) => uploaded = e.UserState;
            DownloadProgressChanged onDownload = (s, e) => downloadProgress.Add(e.Percentage);
            DownloadFileCompleted onDownloaded = (s, e) => downloaded = e.DataArray;
            web.UploadProgressChanged += onUpload;
            web.UploadFileCompleted += onUploaded;
            web.DownloadProgressChanged += onDownload;
            web.DownloadFileCompleted += onDownloaded;
            try
            {
                await web.UploadFile(files, string.Format(Constants.ServiceUrl.UploadFileUrl, "Android", _deviceId, "model", "1", "app", "1", false));
                var names = ((JArray)uploaded).Select(n => (string)n).ToArray();
                await web.DownloadFile(string.Format(Constants.ServiceUrl.DownloadFileUrl, names[0]));

                Assert.Equal(2, names.Length);
                Assert.Equal(100, uploadProgress.Last());
                Assert.Equal(File.ReadAllBytes(files[0]), downloaded);
                Assert.Equal(100, downloadProgress.Last());
                await Assert.ThrowsAsync<Exception>(() => web.DownloadFile(string.Format(Constants.ServiceUrl.DownloadFileUrl, "missing.jpg")));
            }
            finally
            {
                web.UploadProgressChanged -= onUpload;
                web.UploadFileCompleted -= onUploaded;
                web.DownloadProgressChanged -= onDownload;
                web.DownloadFileCompleted -= onDownloaded;
            }
        }
    }
}
