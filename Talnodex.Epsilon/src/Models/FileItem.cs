/*
 * Models one processing job, with input files in and one output file out, and derives the list
 * row's icon, title, detail text and colors from its FileStatus. Until the status is Done, the row
 * shows the first input file and red detail text. Once it is Done, the row shows the output and
 * uses the file service to check that the output still exists on disk.
 */
using System.Linq;
using Xamarin.Forms;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.Helpers;

namespace Talnodex.Epsilon.Models
{
    public class FileItem : BaseDataObject
    {
        /// <summary>
        /// Must hold at least one file, because DisplayIcon and DisplayText call First, which
        /// throws on an empty array.
        /// </summary>
        public FileInfo[] Input { get; set; }

        public FileInfo Output { get; set; }

        public FileStatus FileStatus { get; set; }

        public Credential Credential { get; set; }

        public object RawResult { get; set; }

        public string DisplayIcon
        {
            get
            {
                // Any status short of Done, including the completed upload, download and convert
                // steps, shows the first input's icon.
                if (FileStatus != FileStatus.Done)
                {
                    return Input.First().Icon;
                }
                else
                {
                    return Output.Icon;
                }
            }
        }

        public string DisplayText
        {
            get
            {
                // Output must be non-null here even before Done; an empty or null output name
                // falls back to the first input's file name.
                if (string.IsNullOrEmpty(Output.FileName))
                {
                    return this.Input.First().FileName;
                }
                else
                {
                    return Output.FileName;
                }
            }
        }

        /// <summary>
        /// Recomputed on every read, which for a Done item means a file-system check each time.
        /// </summary>
        public string DisplayDetail => GetDisplayDetail();

        public Color DisplayDetailColor
        {
            get
            {
                // Red for every status but Done; Color.Default leaves the control's own text
                // color.
                if (FileStatus != FileStatus.Done)
                {
                    return Color.Red;
                }
                else
                {
                    return Color.Default;
                }
            }
        }

        public Color DisplayOptionIconColor
        {
            get
            {
                if (FileStatus != FileStatus.Done)
                {
                    return Color.Red;
                }
                else
                {
                    return Color.LightSlateGray;
                }
            }
        }

        private string GetDisplayDetail()
        {
            switch (FileStatus)
            {
                case FileStatus.Uploading:
                    return "File is uploading ...";

                case FileStatus.UploadFailed:
                    return "Upload failed";

                case FileStatus.UploadCompleted:
                    return "Upload completed";

                case FileStatus.Downloading:
                    return "File is downloading ...";

                case FileStatus.DownloadFailed:
                    return "Download failed";

                case FileStatus.DownloadCompleted:
                    return "Download completed";

                case FileStatus.Converting:
                    return "File is processing ...";

                case FileStatus.ConvertFailed:
                    return "Process failed";

                case FileStatus.ConvertCompleted:
                    return "Process completed";

                case FileStatus.Done:
                    // check file path validation on every item
                    var fileService = DependencyService.Get<IFileService>();
                    // Blocks on the async existence check through Result, so this getter waits on
                    // storage I/O on whichever thread reads it.
                    var checkFile = fileService.RootFolder.CheckExistsAsync(Output.FilePath).Result;
                    if (checkFile == PCLStorage.ExistenceCheckResult.FileExists)
                    {
                        // Shows the creation date as year, full month name and day, then a bullet
                        // and the output size.
                        return $"{CreatedAt:yyyy MMMM dd}  •  {Output.DisplayFileSize}";
                    }
                    else
                    {
                        return "File not found";
                    }

                // Any status without a case above falls here and reads as canceled.
                default:
                    return "Process canceled";
            }
        }
    }
}
