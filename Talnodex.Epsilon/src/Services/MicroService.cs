/*
 * Wraps a remote document-processing web service behind async methods that each build a GET URL
 * and pass it to one private helper. The helper sends the request on the shared HttpClient, reads
 * the body and deserializes it from JSON into the caller's result type. Any exception inside that
 * helper, and any non-success status, yields the type's default value instead: null for strings
 * and CompressResult, 0 for long. The document methods URL-encode every argument, while the
 * purchase and device methods format their arguments into the query as given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Talnodex.Epsilon.Services
{
    public class MicroService : IMicroService
    {
        /// <summary>
        /// One client is created per MicroService instance and reused by every request this
        /// instance makes.
        /// </summary>
        readonly HttpClient _client;

        public MicroService()
        {
            _client = new HttpClient();
        }

        public async Task<string> ConvertFile(string fileName, string outputType)
        {
            // WebUtility.UrlEncode turns reserved characters into query-safe form, e.g. "my
            // file.pdf" becomes "my+file.pdf", so names with spaces or '&' stay a single
            // parameter.
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/ConvertFile?fileName={0}&outputType={1}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(outputType)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> CompressFile(string fileName)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/CompressPdf?fileName={0}", WebUtility.UrlEncode(fileName)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        /// <summary>
        /// Same call pattern as CompressFile, but the JSON body is mapped onto a CompressResult
        /// instead of a plain string.
        /// </summary>
        public async Task<CompressResult> CompressFileWithResult(string fileName)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/CompressPdfWithResult?fileName={0}", WebUtility.UrlEncode(fileName)));
            return await GetApiResult<CompressResult>(uri).ConfigureAwait(false);
        }

        public async Task<string> FlattenFile(string fileName)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/FlattenPdf?fileName={0}", WebUtility.UrlEncode(fileName)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> MergeFile(List<string> lsFiles)
        {
            // The list is joined before encoding, so ["a.pdf", "b.pdf"] is sent as
            // files=a.pdf%3Bb.pdf; an empty list sends files= with nothing after it, and a null
            // list throws from string.Join before any request is made.
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/MergePdf?files={0}", WebUtility.UrlEncode(string.Join(";", lsFiles))));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> FetchPages(string fileName, string pages)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/FetchPages?fileName={0}&pages={1}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(pages)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> DeletePages(string fileName, string pages)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/DeletePages?fileName={0}&pages={1}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(pages)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> RotatePages(string fileName, string pages, string degress)
        {
            // The query key is spelled "degress" to match the parameter name, and it is sent
            // exactly that way.
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/RotatePages?fileName={0}&pages={1}&degress={2}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(pages), WebUtility.UrlEncode(degress)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> ReorderPages(string fileName, string pages)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/ReorderPages?fileName={0}&pages={1}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(pages)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> ExtractText(string fileName)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/ExtractText?fileName={0}", WebUtility.UrlEncode(fileName)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> ExtractImage(string fileName)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/ExtractImage?fileName={0}", WebUtility.UrlEncode(fileName)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> EncryptPdf(string fileName, string userPassword, string ownerPassword)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/EncryptPdf?fileName={0}&userPassword={1}&ownerPassword={2}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(userPassword), WebUtility.UrlEncode(ownerPassword)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> DecryptPdf(string fileName, string userPassword, string ownerPassword)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/DecryptPdf?fileName={0}&userPassword={1}&ownerPassword={2}", WebUtility.UrlEncode(fileName), WebUtility.UrlEncode(userPassword), WebUtility.UrlEncode(ownerPassword)));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        /// <summary>
        /// The arguments are inserted without encoding, and the bool is formatted by string.Format
        /// as "True" or "False", e.g. status=True; null strings format as empty values.
        /// </summary>
        public async Task<string> InsertPurchase(string platform = "", string deviceId = "", string model = "", string version = "", string appName = "", string appVersion = "", string item = "", bool status = false)
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/InsertPurchase?platform={0}&deviceId={1}&model={2}&version={3}&appName={4}&appVersion={5}&item={6}&status={7}", platform, deviceId, model, version, appName, appVersion, item, status));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> GetLastUsed(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/GetLastUsed?deviceId={0}&model={1}&version={2}&appName={3}", deviceId, model, version, appName));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        public async Task<string> MarkLastUsed(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/MarkLastUsed?deviceId={0}&model={1}&version={2}&appName={3}", deviceId, model, version, appName));
            return await GetApiResult<string>(uri).ConfigureAwait(false);
        }

        /// <summary>
        /// Deserialized as long, so a failed call returns 0, which callers cannot tell apart from a
        /// server reply of 0.
        /// </summary>
        public async Task<long> CanProcess(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            Uri uri = new Uri(string.Format("http://www.docservice.example/Micro/CanProcess?deviceId={0}&model={1}&version={2}&appName={3}", deviceId, model, version, appName));
            return await GetApiResult<long>(uri).ConfigureAwait(false);
        }

        /// <summary>
        /// Shared request path for every public method: it returns default(T) unless the call
        /// succeeds with a status code in the 2xx range and the body parses as JSON for T.
        /// </summary>
        async Task<T> GetApiResult<T>(Uri uri)
        {
            var sw = Stopwatch.StartNew();
            var result = default(T);
            try
            {
                var response = await _client.GetAsync(uri).ConfigureAwait(false);
                // For a non-success status the body is never read, so result keeps its default
                // value.
                if (response.IsSuccessStatusCode)
                {
                    var elapsedHttp = sw.ElapsedMilliseconds;
                    sw.Restart();

                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var elapsedContent = sw.ElapsedMilliseconds;
                    sw.Restart();

                    // The body must be JSON-encoded: for a string result the body "out.pdf",
                    // quotes included, yields out.pdf, and for long the body 5 yields 5.
                    result = JsonConvert.DeserializeObject<T>(content);

                    var elapsedDeserialize = sw.ElapsedMilliseconds;
                }
            }
            catch (Exception)
            {
            }
            // Reached both on success and after a swallowed exception, so callers must treat null
            // or 0 as a failed call.
            return result;
        }
    }

    /// <summary>
    /// Target shape for the CompressPdfWithResult reply; Newtonsoft matches the JSON keys to File
    /// and Size by name.
    /// </summary>
    public class CompressResult
    {
        public string File { get; set; }
        public long Size { get; set; }
    }
}
