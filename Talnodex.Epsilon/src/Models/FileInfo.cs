/*
 * File metadata model whose size is shown in readable units.
 */
using Xamarin.Forms;
using MvvmHelpers;
using Talnodex.Epsilon.Helpers;

namespace Talnodex.Epsilon.Models
{
    public class FileInfo : BaseDataObject
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string Extension { get; set; }
        public long FileSize { get; set; }
        /// <summary>
        /// Recomputed on each read, e.g. 1048576 bytes shows as 1.00 MB; Icon starts as PDF.
        /// </summary>
        public string DisplayFileSize => FileSize.ToDisplaySize();
        public string Icon { get; set; } = "PDF";
    }
}
