/*
 * Groups shared declarations: four event-argument classes in the global namespace for transfer
 * progress and completion, and constant holders nested in Constants for app identity, server
 * request templates, store links and string keys. The URL templates are composite format strings
 * filled by position with string.Format, so callers must pass arguments in the order each template
 * numbers them. Store links are computed on every read, and the Android link asks the dependency
 * service for the device's package name.
 */
using System;
using Talnodex.Epsilon.Interfaces;
using Xamarin.Forms;

#region Progress
/// <summary>
/// Completion payload for a transfer: Result carries the bytes, while Cancelled and Error can
/// report why there are none; nothing here stops both from being set.
/// </summary>
public class ProgressCompletedEventArgs : EventArgs
{
    public byte[] Result { get; set; }
    public bool Cancelled { get; set; }
    public Exception Error { get; set; }
    public object UserState { get; set; }
}

public class ProgressChangedEventArgs : EventArgs
{
    public ProgressChangedEventArgs() { }

    /// <summary>
    /// Copies each argument into the property of the same meaning. The parameterless constructor
    /// leaves the counts at zero and UserState null, to be set afterwards.
    /// </summary>
    public ProgressChangedEventArgs(
        long bytesReceived, long bytesSent,
        long totalBytesToReceived, long totalBytesToSend,
        int progressPercentage, object userState)
    {
        this.BytesReceived = bytesReceived;
        this.BytesSent = bytesSent;
        this.TotalBytesToReceive = totalBytesToReceived;
        this.TotalBytesToSend = totalBytesToSend;
        this.ProgressPercentage = progressPercentage;
        this.UserState = userState;
    }

    /// <summary>
    /// Total bytes received
    /// </summary>
    public long BytesReceived { get; set; }

    /// <summary>
    /// Total bytes sent
    /// </summary>
    public long BytesSent { get; set; }

    /// <summary>
    /// Total bytes total to receive
    /// </summary>
    public long TotalBytesToReceive { get; set; }

    /// <summary>
    /// Total bytes total to send.
    /// </summary>
    public long TotalBytesToSend { get; set; }

    /// <summary>
    /// Total % done on this transfer.
    /// </summary>
    public int ProgressPercentage { get; set; }

    /// <summary>
    /// Tracking object for this event.
    /// </summary>
    public object UserState { get; set; }
}

/// <summary>
/// Unlike ProgressChangedEventArgs, the percentage here is a double, and the event can carry a byte
/// array alongside the expected total length.
/// </summary>
public class DownloadProgressChangedEventArgs : EventArgs
{
    public double Percentage { get; set; }
    public byte[] DataArray { get; set; }
    public long TotalLength { get; set; }
}

public class DownloadProgressCompletedEventArgs: EventArgs
{
    public byte[] DataArray { get; set; }
}
#endregion

namespace Talnodex.Epsilon
{
    public class Constants
    {
        public const string AppTitle = "Compress Photo";
        public const string Author = "Talnodex";
        public const int DelayTime = 4;

        /// <summary>
        /// string.Format inserts values verbatim without URL encoding, so file names, page lists or
        /// passwords containing characters such as &amp; or spaces must be encoded before they are
        /// formatted into these templates.
        /// </summary>
        public class ServiceUrl
        {
            /// <summary>
            /// Takes seven arguments in this order: platform, device id, model, version, app name,
            /// app version and purchase flag. Passing fewer makes string.Format throw
            /// FormatException.
            /// </summary>
            public const string UploadFileUrl = "http://www.converter.example/Micro/UploadFile?platform={0}&deviceId={1}&model={2}&version={3}&appName={4}&appVersion={5}&isPurchased={6}";
            public const string ConvertFileUrl = "http://www.converter.example/Micro/ConvertFile?fileName={0}&outputType={1}";
            public const string DownloadFileUrl = "http://www.converter.example/Micro/DownloadFile?fileName={0}";
            public const string CompressFileUrl = "http://www.converter.example/Micro/CompressPdf?fileName={0}";
            public const string CompressFileWithResultUrl = "http://www.converter.example/Micro/CompressPdfWithResult?fileName={0}";
            public const string FlattenFileUrl = "http://www.converter.example/Micro/FlattenPdf?fileName={0}";
            /// <summary>
            /// Every file goes into the single files argument, so the caller decides how several
            /// names are joined into one value.
            /// </summary>
            public const string MergeFileUrl = "http://www.converter.example/Micro/MergePdf?files={0}";
            public const string FetchPageUrl = "http://www.converter.example/Micro/FetchPages?fileName={0}&pages={1}";
            public const string DeletePageUrl = "http://www.converter.example/Micro/DeletePages?fileName={0}&pages={1}";
            public const string RotatePageUrl = "http://www.converter.example/Micro/RotatePages?fileName={0}&pages={1}&degress={2}";
            public const string ReorderPageUrl = "http://www.converter.example/Micro/ReorderPages?fileName={0}&pages={1}";
            public const string ExtractTextUrl = "http://www.converter.example/Micro/ExtractText?fileName={0}";
            public const string ExtractImageUrl = "http://www.converter.example/Micro/ExtractImage?fileName={0}";
            public const string EncryptPdfUrl = "http://www.converter.example/Micro/EncryptPdf?fileName={0}&userPassword={1}&ownerPassword={2}";
            public const string DecryptPdfUrl = "http://www.converter.example/Micro/DecryptPdf?fileName={0}&userPassword={1}&ownerPassword={2}";
            /// <summary>
            /// Uses the upload template's first six fields, then adds item and status as arguments
            /// 6 and 7, for eight in total.
            /// </summary>
            public const string InsertPurchaseUrl = "http://www.converter.example/Micro/InsertPurchase?platform={0}&deviceId={1}&model={2}&version={3}&appName={4}&appVersion={5}&item={6}&status={7}";
            /// <summary>
            /// This template and the next two share one four-argument order (device id, model,
            /// version, app name), so one argument array can fill any of them.
            /// </summary>
            public const string GetLastUsed = "http://www.converter.example/Micro/GetLastUsed?deviceId={0}&model={1}&version={2}&appName={3}";
            public const string MarkLastUsed = "http://www.converter.example/Micro/MarkLastUsed?deviceId={0}&model={1}&version={2}&appName={3}";
            public const string CanProcess = "http://www.converter.example/Micro/CanProcess?deviceId={0}&model={1}&version={2}&appName={3}";
        }

        public class AppInfo
        {
            public static string AndroidUrl
            {
                get
                {
                    // Resolved on every read. If no IDevice implementation is registered for the
                    // running platform, DependencyService.Get returns null and this line throws
                    // NullReferenceException.
                    return string.Format("https://play.google.com/store/apps/details?id={0}", DependencyService.Get<IDevice>().PackageName);
                }
            }

            public static string iOSUrl
            {
                get
                {
                    // Both iOS links return empty strings, so code that opens them must handle an
                    // empty value.
                    return string.Empty;
                }
            }

            public static string AndroidPublisherUrl
            {
                get
                {
                    return @"https://play.google.com/store/apps/developer?id=Talnodex";
                }
            }

            public static string iOSPublisherUrl
            {
                get
                {
                    return @"";
                }
            }
        }

        public class ObjectKeys
        {
            /// <summary>
            /// Each key's text matches its constant's name, so code that stores and reads a
            /// selection through these constants agrees on the key.
            /// </summary>
            public const string Fetch_SelectedPages = "Fetch_SelectedPages";
            public const string Delete_SelectedPages = "Delete_SelectedPages";
            public const string Rotate_SelectedPages = "Rotate_SelectedPages";
            public const string Rotate_SelectedDegrees = "Rotate_SelectedDegrees";
            public const string Reorder_SelectedPages = "Reorder_SelectedPages";
        }

        public class MessageKeys
        {
            /// <summary>
            /// Message names: the sender and the subscriber must use the same constant for a
            /// message to be delivered.
            /// </summary>
            public const string ConversionSelected = "ConversionSelected";
            public const string SettingsChanged = "SettingsChanged";
        }
    }
}
