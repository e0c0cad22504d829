/*
 * View model base that exposes the document-service operations to screens by awaiting the matching
 * call on the inherited _microService and returning its result unchanged. Because the service
 * turns failures into default values, these methods return null, or 0 from CanProcess, when a
 * request fails; they add no checks of their own. Its navigation members come from
 * BaseNavigationViewModel, so subclasses get service access and navigation in one base class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Talnodex.Epsilon.Services;

namespace Talnodex.Epsilon.ViewModels
{
    public class ServiceViewModel : BaseNavigationViewModel
    {
        /// <summary>
        /// The await carries no ConfigureAwait(false), so the method resumes on the caller's
        /// captured context before returning.
        /// </summary>
        public async Task<string> ConvertFile(string fileName, string outputType)
        {
            return await _microService.ConvertFile(fileName, outputType);
        }

        public async Task<string> CompressFile(string fileName)
        {
            return await _microService.CompressFile(fileName);
        }

        public async Task<CompressResult> CompressFileWithResult(string fileName)
        {
            return await _microService.CompressFileWithResult(fileName);
        }

        public async Task<string> FlattenFile(string fileName)
        {
            return await _microService.FlattenFile(fileName);
        }

        /// <summary>
        /// The list is passed on as given; MicroService joins it with ';' into a single query
        /// value.
        /// </summary>
        public async Task<string> MergeFile(List<string> lsFiles)
        {
            return await _microService.MergeFile(lsFiles);
        }
        
        public async Task<string> FetchPages(string fileName, string pages)
        {
            return await _microService.FetchPages(fileName, pages);
        }

        public async Task<string> DeletePages(string fileName, string pages)
        {
            return await _microService.DeletePages(fileName, pages);
        }

        /// <summary>
        /// The pages and degress strings are sent on unchanged, so their format is whatever the
        /// service expects.
        /// </summary>
        public async Task<string> RotatePages(string fileName, string pages, string degress)
        {
            return await _microService.RotatePages(fileName, pages, degress);
        }

        public async Task<string> ReorderPages(string fileName, string pages)
        {
            return await _microService.ReorderPages(fileName, pages);
        }

        public async Task<string> ExtractText(string fileName)
        {
            return await _microService.ExtractText(fileName);
        }

        public async Task<string> ExtractImage(string fileName)
        {
            return await _microService.ExtractImage(fileName);
        }

        public async Task<string> EncryptPdf(string fileName, string userPassword, string ownerPassword)
        {
            return await _microService.EncryptPdf(fileName, userPassword, ownerPassword);
        }

        public async Task<string> DecryptPdf(string fileName, string userPassword, string ownerPassword)
        {
            return await _microService.DecryptPdf(fileName, userPassword, ownerPassword);
        }

        /// <summary>
        /// The default arguments mirror those on MicroService, so leaving a parameter out sends an
        /// empty value, and a false status is sent as "False".
        /// </summary>
        public async Task<string> InsertPurchase(string platform = "", string deviceId = "", string model = "", string version = "", string appName = "", string appVersion = "", string item = "", bool status = false)
        {
            return await _microService.InsertPurchase(platform, deviceId, model, version, appName, appVersion, item, status);
        }

        public async Task<string> GetLastUsed(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            return await _microService.GetLastUsed(deviceId, model, version, appName);
        }

        public async Task<string> MarkLastUsed(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            return await _microService.MarkLastUsed(deviceId, model, version, appName);
        }

        /// <summary>
        /// The long result comes straight from the service, so 0 also stands for a failed request.
        /// </summary>
        public async Task<long> CanProcess(string deviceId = "", string model = "", string version = "", string appName = "")
        {
            return await _microService.CanProcess(deviceId, model, version, appName);
        }
    }
}
