/*
 * Holds a PDF's page count together with its PdfMode value.
 */
namespace Talnodex.Epsilon.Interfaces
{
    public class PdfInfo
    {
        public int PageCount { get; set; }

        public PdfMode PdfMode { get; set; }
    }
}
