/*
 * Classifies file extensions into document families and maps each family to an icon key.
 * Extensions are held as lowercase, dot-prefixed constants. Each Is* check lowercases its argument
 * and compares it for exact equality with one group of those constants. DefaultIcon chains those
 * checks to pick an icon name. Every member is static, so no instance or shared state is involved.
 */
using System;

namespace Talnodex.Epsilon.Helpers
{
    /// <summary>
    /// Only full extensions with the leading dot match, such as ".pdf"; a bare "pdf" or a whole
    /// file name never does.
    /// </summary>
    public class FileExtensions
    {
        public const string Bmp = ".bmp";
        public const string Gif = ".gif";
        /// <summary>
        /// Accepted as a GIF alias by both IsImage and IsGif.
        /// </summary>
        public const string Giff = ".giff";
        public const string Jpeg = ".jpeg";
        public const string Jpg = ".jpg";
        public const string Png = ".png";
        public const string Tif = ".tif";
        public const string Tiff = ".tiff";

        public const string Doc = ".doc";
        public const string Docm = ".docm";
        public const string Docx = ".docx";
        public const string Ppt = ".ppt";
        public const string Pptx = ".pptx";
        public const string Rtf = ".rtf";
        public const string Txt = ".txt";
        public const string Xls = ".xls";
        public const string Xlsm = ".xlsm";
        public const string Xlsx = ".xlsx";

        public const string Htm = ".htm";
        public const string Html = ".html";
        public const string Mht = ".mht";
        public const string Mhtml = ".mhtml";

        public const string Rar = ".rar";
        public const string Zip = ".zip";
        /// <summary>
        /// Grouped with zip and rar by IsZip.
        /// </summary>
        public const string Sevenzip = ".7z";

        public const string Msg = ".msg";
        public const string Eml = ".eml";

        public const string PDF = ".pdf";

        public const string Xps = ".xps";

        /// <summary>
        /// Matched only by IsSvg; DefaultIcon has no branch for it, so ".svg" gets an empty icon
        /// name.
        /// </summary>
        public const string Svg = ".svg";

        public const string Vsdx = ".vsdx";
        public const string Vsd = ".vsd";
        public const string Vsdm = ".vsdm";
        public const string Vss = ".vss";
        public const string Vssx = ".vssx";
        public const string Vssm = ".vssm";
        public const string Vtx = ".vtx";
        public const string Vstm = ".vstm";
        public const string Vdx = ".vdx";
        public const string Vdw = ".vdw";
        public const string Vst = ".vst";
        public const string Vstx = ".vstx";
        public const string Vsx = ".vsx";

        /// <summary>
        /// Lowercasing first makes ".JPG" and ".Jpg" match as well. A null argument throws on
        /// ToLower, and so does every other check here.
        /// </summary>
        public static bool IsImage(string extension)
        {
            extension = extension.ToLower();
            return extension == Gif || extension == Giff ||
                   extension == Jpg || extension == Jpeg ||
                   extension == Tif || extension == Tiff ||
                   extension == Png || extension == Bmp;
        }

        public static bool IsPng(string extension)
        {
            extension = extension.ToLower();
            return extension == Png;
        }

        public static bool IsJpg(string extension)
        {
            extension = extension.ToLower();
            // Accepts both the three-letter and the four-letter spelling.
            return extension == Jpg || extension == Jpeg;
        }

        public static bool IsTiff(string extension)
        {
            extension = extension.ToLower();
            return extension == Tif || extension == Tiff;
        }

        public static bool IsBmp(string extension)
        {
            extension = extension.ToLower();
            return extension == Bmp;
        }

        public static bool IsGif(string extension)
        {
            extension = extension.ToLower();
            return extension == Gif || extension == Giff;
        }

        public static bool IsWord(string extension)
        {
            extension = extension.ToLower();
            return extension == Doc || extension == Docx || extension == Docm;
        }

        public static bool IsExcel(string extension)
        {
            extension = extension.ToLower();
            return extension == Xls || extension == Xlsx || extension == Xlsm;
        }

        public static bool IsPowerPoint(string extension)
        {
            extension = extension.ToLower();
            return extension == Ppt || extension == Pptx;
        }

        public static bool IsText(string extension)
        {
            extension = extension.ToLower();
            // Rich text counts as text here, alongside plain text.
            return extension == Txt || extension == Rtf;
        }

        public static bool IsHtml(string extension)
        {
            extension = extension.ToLower();
            // Web archive formats count as HTML too.
            return extension == Htm || extension == Html || extension == Mht || extension == Mhtml;
        }

        public static bool IsZip(string extension)
        {
            extension = extension.ToLower();
            // Rar and 7z archives count as zip as well.
            return extension == Zip || extension == Rar || extension == Sevenzip;
        }

        public static bool IsEmail(string extension)
        {
            extension = extension.ToLower();
            return extension == Eml || extension == Msg;
        }

        public static bool IsPdf(string extension)
        {
            extension = extension.ToLower();
            return extension == PDF;    
        }

        public static bool IsXps(string extension)
        {
            extension = extension.ToLower();
            return extension == Xps;
        }

        public static bool IsSvg(string extension)
        {
            extension = extension.ToLower();
            return extension == Svg;
        }

        public static bool IsVisio(string extension)
        {
            extension = extension.ToLower();
            // Covers Visio drawing, stencil and template formats in their binary, XML and
            // macro-enabled variants.
            return extension == Vsdx || extension == Vsd || extension == Vsdm ||
                   extension == Vss || extension == Vssx || extension == Vssm ||
                   extension == Vtx || extension == Vstm || extension == Vdx ||
                   extension == Vdw || extension == Vst || extension == Vstx || 
                   extension == Vsx;
        }

        /// <summary>
        /// Tests the groups in a fixed order and returns the first match. The groups share no
        /// extension, so the order doesn't change the result. Example: ".JPEG" fails IsPdf, passes
        /// IsImage and returns "image". ".PNG" also gives "image", because the narrower IsPng isn't
        /// consulted.
        /// </summary>
        public static string DefaultIcon(string extension)
        {
            if (FileExtensions.IsPdf(extension))
            {
                return "pdf";
            }
            if (FileExtensions.IsImage(extension))
            {
                return "image";
            }
            if (FileExtensions.IsWord(extension))
            {
                return "doc";
            }
            if (FileExtensions.IsExcel(extension))
            {
                return "xls";
            }
            if (FileExtensions.IsPowerPoint(extension))
            {
                return "ppt";
            }
            if (FileExtensions.IsHtml(extension))
            {
                return "html";
            }
            if (FileExtensions.IsText(extension))
            {
                return "txt";
            }
            if (FileExtensions.IsZip(extension))
            {
                return "zip";
            }
            if (FileExtensions.IsEmail(extension))
            {
                return "email";
            }
            if (FileExtensions.IsXps(extension))
            {
                return "xps";
            }
            if (FileExtensions.IsVisio(extension))
            {
                return "vsd";
            }

            // Returned for anything unmatched, including ".svg" and any value lacking a leading
            // dot.
            return string.Empty;
        }
    }
}
