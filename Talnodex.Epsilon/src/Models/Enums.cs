/*
 * Shared enums for a file's upload, conversion and download lifecycle, the PDF operation menu,
 * per-file commands, and purchase lock state.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Talnodex.Epsilon.Models
{
    public enum FileStatus
    {
        /// <summary>
        /// Each network stage has an in-progress, a failed and a completed member.
        /// </summary>
        Init, Done, Uploading, UploadFailed, UploadCompleted, Converting, 
        ConvertFailed, ConvertCompleted, Downloading, DownloadFailed, DownloadCompleted,
    }

    public enum MenuItemEnum
    {
        MainMenu, ToPdf, Merge, Compress, Flatten, Fetch, Delete, Rotate, Reorder, 
        ExtractText, ExtractImage, Lock,  Unlock,
    }

    public enum OptionCommand
    {
        Open, Share, Detail, Rename, Delete, Retry
    }

    public enum PurchaseStatus
    {
        Locked, Unlocked
    }
}
