using Talnodex.Epsilon.Interfaces;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using PCLStorage;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using Rect = Android.Graphics.Rect;

[assembly: Dependency(typeof(Talnodex.Epsilon.Droid.Providers.PdfService))]

namespace Talnodex.Epsilon.Droid.Providers
{
    public class PdfService : IPdfService
    {
        /// <summary>
        /// Orientation comes from the first page only, so a PDF with no pages throws here.
        /// </summary>
        public PdfInfo GetPdfInfo(string pdfFilePath)
        {
            PdfRenderer renderer = new PdfRenderer(ParcelFileDescriptor.Open(new Java.IO.File(pdfFilePath), ParcelFileMode.ReadOnly));
            // The page and renderer are never closed here.
            PdfRenderer.Page page = renderer.OpenPage(0);

            return new PdfInfo
            {
                PageCount = renderer.PageCount,
                PdfMode = page.Width < page.Height ? PdfMode.Portrait : PdfMode.Landscape
            };
        }

        /// <summary>
        /// Renders one page into a JPEG in RootFolder and returns its path, with viewWidth and
        /// viewHeight given in dp.
        /// </summary>
        public async Task<string> CreateThumbnail(string pdfFilePath, int pageNumber, int viewWidth, int viewHeight)
        {
            var st = Stopwatch.StartNew();

            var folder = DependencyService.Get<IFileService>().RootFolder;
            // A GUID name keeps each thumbnail distinct, and GenerateUniqueName covers any
            // remaining collision.
            var fileName = string.Concat("__Page__", Guid.NewGuid(), ".jpeg");
            var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.GenerateUniqueName);

            PdfRenderer renderer = new PdfRenderer(ParcelFileDescriptor.Open(new Java.IO.File(pdfFilePath), ParcelFileMode.ReadOnly));
            PdfRenderer.Page page = renderer.OpenPage(pageNumber);

            var scale = Forms.Context.Resources.DisplayMetrics.Density;
            // Converts dp to pixels, for example 100 dp at density 2.75 becomes 275 px.
            viewWidth = Convert.ToInt32(viewWidth * scale);
            viewHeight = Convert.ToInt32(viewHeight * scale);

            var pageSize = CalcBitmapSize(viewWidth, viewHeight, page.Width, page.Height);

            // Argb8888 is needed because PdfRenderer only renders into that bitmap format.
            using (Bitmap bmp = Bitmap.CreateBitmap(pageSize[0], pageSize[1], Bitmap.Config.Argb8888))
            {
                Canvas bmpCanvas = new Canvas(bmp);
                // The bitmap is filled white first, since PdfRenderer leaves unpainted areas
                // transparent and those turn black in a JPEG.
                bmpCanvas.DrawColor(Android.Graphics.Color.White);

                page.Render(bmp, new Rect(0, 0, pageSize[0], pageSize[1]), null, PdfRenderMode.ForDisplay);
                bmpCanvas.DrawBitmap(bmp, 0, 0, null);

                using (FileStream stream = new FileStream(file.Path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    bmp.Compress(Bitmap.CompressFormat.Jpeg, 50, stream);
                }
                // A page must be closed before the renderer is closed or another page is opened.
                page.Close();
            }
            renderer.Close();

            Console.WriteLine($"CreateThumbnail. Page: {pageNumber}. Elapsed: {st.ElapsedMilliseconds}");

            return file.Path;
        }

        /// <summary>
        /// Fits the page inside the view while keeping its aspect ratio, and returns width and
        /// height.
        /// </summary>
        int[] CalcBitmapSize(int viewWidth, int viewHeight, int pdfWidth, int pdfHeight)
        {
            var result = new List<int>();

            var viewRatio = (double)viewWidth / viewHeight;
            var pdfRatio = (double)pdfWidth / pdfHeight;
            int newPdfWidth = 0;
            int newPdfHeight = 0;

            // When the view is wider than the page, height is the limit. A 300x300 view with a
            // 600x800 page gives 225x300.
            if (viewRatio > pdfRatio)
            {
                newPdfHeight = viewHeight;
                newPdfWidth = (int)(newPdfHeight * pdfRatio);
            }
            else
            {
                newPdfWidth = viewWidth;
                newPdfHeight = (int)(newPdfWidth / pdfRatio);
            }

            result.Add(newPdfWidth);
            result.Add(newPdfHeight);

            return result.ToArray();
        }
    }
}
