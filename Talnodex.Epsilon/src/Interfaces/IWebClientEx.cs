using System.Threading.Tasks;

/// <summary>
/// These delegates sit in the global namespace, outside Talnodex.Epsilon.Interfaces, so callers
/// need no using for them.
/// </summary>
public delegate void DownloadFileCompleted(object sender, DownloadProgressCompletedEventArgs e);
public delegate void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e);
public delegate void UploadFileCompleted(object sender, ProgressCompletedEventArgs e);
public delegate void UploadProgressChanged(object sender, ProgressChangedEventArgs e);

namespace Talnodex.Epsilon.Interfaces
{
    public interface IWebClientEx
    {
        event UploadProgressChanged UploadProgressChanged;
        event UploadFileCompleted UploadFileCompleted;

        event DownloadProgressChanged DownloadProgressChanged;
        event DownloadFileCompleted DownloadFileCompleted;

        Task UploadFile(string[] fileData, string address);

        Task DownloadFile(string address);
    }
}
