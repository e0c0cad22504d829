using Talnodex.Epsilon.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Talnodex.Epsilon.Droid.Providers.WebClientEx))]

namespace Talnodex.Epsilon.Droid.Providers
{
    public class WebClientEx : IWebClientEx
    {
        public event UploadProgressChanged UploadProgressChanged;
        public event UploadFileCompleted UploadFileCompleted;
        public event DownloadProgressChanged DownloadProgressChanged;
        public event DownloadFileCompleted DownloadFileCompleted;

        /// <summary>
        /// Builds the whole multipart body in memory first, so that the length and segment count
        /// are known before sending.
        /// </summary>
        public async Task UploadFile(string[] lsFiles, string address)
        {
            // Tick-based hex boundary, which is unlikely to appear inside file bytes.
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

            //Create the request and set parameters
            HttpWebRequest request = WebRequest.Create(address) as HttpWebRequest;
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;
            request.AllowWriteStreamBuffering = false;
            request.SendChunked = true;

            using (MemoryStream memStream = new MemoryStream())
            {
                // The leading CRLF closes the previous part. For the first part it only adds a
                // blank preamble line.
                byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] endBoundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--");

                string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n" +
                                        "Content-Type: application/octet-stream\r\n\r\n";

                for (int i = 0; i < lsFiles.Length; i++)
                {
                    memStream.Write(boundarybytes, 0, boundarybytes.Length);

                    // Every file is sent under the same form field, and the filename is the full
                    // local path.
                    string header = string.Format(headerTemplate, "uplTheFile", lsFiles[i]);
                    byte[] headerbytes = Encoding.UTF8.GetBytes(header);
                    memStream.Write(headerbytes, 0, headerbytes.Length);

                    using (FileStream fileStream = new FileStream(lsFiles[i], FileMode.Open, FileAccess.Read))
                    {
                        byte[] buffer = new byte[1024];
                        int bytesRead = 0;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            memStream.Write(buffer, 0, bytesRead);
                        }
                    }
                }

                memStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                request.ContentLength = memStream.Length;

                // The segment count is based on 4096-byte reads, so progress reaches 100 on the
                // last write. A 10,000-byte body gives 3 segments.
                int segments = Convert.ToInt32(Math.Ceiling(memStream.Length / 4096d));
                memStream.Position = 0;
                byte[] tempBuffer = new byte[4096];
                int segment = 0;

                using (Stream requestStream = await request.GetRequestStreamAsync())
                {
                    int bytesRead = 0;
                    while ((bytesRead = await memStream.ReadAsync(tempBuffer, 0, tempBuffer.Length)) > 0)
                    {
                        await requestStream.WriteAsync(tempBuffer, 0, bytesRead);
                        segment++;
                        UploadProgressChanged?.Invoke(this, new ProgressChangedEventArgs { ProgressPercentage = Convert.ToInt32(segment * 100d / segments) });
                    }
                }

                using (WebResponse response = await request.GetResponseAsync())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        // The response must be JSON, and it is passed on untyped as UserState.
                        var result = JsonConvert.DeserializeObject(reader.ReadToEnd());
                        UploadFileCompleted?.Invoke(this, new ProgressCompletedEventArgs() { UserState = result });
                    }
                }
            }
        }

        /// <summary>
        /// Buffers the whole download in memory, and it is delivered only through
        /// DownloadFileCompleted.
        /// </summary>
        public async Task DownloadFile(string address)
        {
            // A default token can never be cancelled, so the cancellation checks never fire.
            var cancellationToken = new CancellationToken();

            var httpClient = new System.Net.Http.HttpClient();
            // ResponseHeadersRead returns once the headers arrive, so the body is streamed in the
            // loop below.
            var response = await httpClient.GetAsync(address, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"The request returned with HTTP status code {response.StatusCode}");
            }

            // Without a Content-Length header, the total is unknown and progress events are
            // skipped.
            var total = response.Content.Headers.ContentLength ?? -1L;
            var canReportProgress = total != -1;

            using (var stream = await response.Content.ReadAsStreamAsync())
            {
                var totalRead = 0L;
                var totalBytes = new List<byte>();
                var buffer = new byte[4096];
                var isMoreToRead = true;

                do
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);

                    if (read == 0)
                    {
                        isMoreToRead = false;

                        // Completion fires only once, when a read returns zero bytes at the end of
                        // the stream.
                        DownloadFileCompleted?.Invoke(this, new DownloadProgressCompletedEventArgs() { DataArray = totalBytes.ToArray() });
                    }
                    else
                    {
                        var data = new byte[read];
                        buffer.ToList().CopyTo(0, data, 0, read);
                        totalRead += read;
                        totalBytes.AddRange(data);
                        //Progress PERCENTAGE
                        if (canReportProgress)
                        {
                            // Each progress event copies everything received so far, so the cost
                            // grows with the size of the file.
                            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs()
                            {
                                TotalLength = total,
                                DataArray = totalBytes.ToArray(),
                                Percentage = (double)totalRead / total * 100
                            });
                        }
                    }
                } while (isMoreToRead);
            }
        }
    }
}
