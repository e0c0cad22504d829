/*
 * PDF contract: page information for a file path, and an asynchronous thumbnail of one page
 * returned as a string.
 */
using System.Threading.Tasks;

namespace Talnodex.Epsilon.Interfaces
{
    public enum PdfMode
    {
        Portrait, Landscape
    }

    public interface IPdfService
    {
        PdfInfo GetPdfInfo(string pdfFilePath);
        Task<string> CreateThumbnail(string pdfFilePath, int pageNumber, int viewWidth, int viewHeight);
    }
}
