// Stand-in for Mono.Android's Android.Graphics (+ Drawables, Pdf): bitmaps and canvases on SkiaSharp, PDF pages read with PdfPig.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using SkiaSharp;
using UglyToad.PdfPig;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color White => new Color(255, 255, 255, 255);

        internal SKColor ToSK() => new SKColor(R, G, B, A);

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public class Rect
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }

    public class RectF
    {
        public RectF(Rect r)
        {
            Left = r.Left;
            Top = r.Top;
            Right = r.Right;
            Bottom = r.Bottom;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public void Inset(float dx, float dy)
        {
            Left += dx;
            Top += dy;
            Right -= dx;
            Bottom -= dy;
        }
    }

    public class Matrix : Java.Lang.Object { }

    public class ColorFilter : Java.Lang.Object { }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke
        }

        Style _style;

        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public bool AntiAlias { get; set; }

        public void SetStyle(Style style) => _style = style;

        internal SKPaint ToSK() => new SKPaint { Color = Color.ToSK(), StrokeWidth = StrokeWidth, IsAntialias = AntiAlias, Style = (SKPaintStyle)_style };
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Argb8888
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }

        internal SKBitmap Pixels { get; private set; }

        public int Width => Pixels.Width;
        public int Height => Pixels.Height;

        public static Bitmap CreateBitmap(int width, int height, Config config) =>
            new Bitmap { Pixels = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul) };

        public int GetPixel(int x, int y) => (int)(uint)Pixels.GetPixel(x, y);

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            Pixels.Encode(stream, format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality);

        protected override void Dispose(bool disposing) => Pixels?.Dispose();
    }

    public class Canvas : Java.Lang.Object
    {
        readonly SKCanvas _canvas;

        public Canvas(Bitmap bitmap) { _canvas = new SKCanvas(bitmap.Pixels); }

        public void DrawColor(Color color) => _canvas.DrawColor(color.ToSK(), SKBlendMode.SrcOver);

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            using (var image = SKImage.FromBitmap(bitmap.Pixels))
            using (var skPaint = paint?.ToSK())
                _canvas.DrawImage(image, left, top, new SKSamplingOptions(SKFilterMode.Linear), skPaint);
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
            using (var skPaint = paint.ToSK())
                _canvas.DrawRoundRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom), rx, ry, skPaint);
        }

        protected override void Dispose(bool disposing) => _canvas.Dispose();
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect(0, 0, 0, 0);

        public abstract int Opacity { get; }

        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);

        public abstract void SetColorFilter(ColorFilter colorFilter);
    }
}

namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode
    {
        ForDisplay = 1,
        ForPrint = 2
    }

    /// <summary>Page count and page sizes (points) read with PdfPig; a page renders white.</summary>
    public sealed class PdfRenderer : Java.Lang.Object
    {
        readonly List<(int Width, int Height)> _sizes;

        public PdfRenderer(ParcelFileDescriptor input)
        {
            using (var document = PdfDocument.Open(input.Path))
                _sizes = document.GetPages().Select(p => ((int)Math.Round(p.Width), (int)Math.Round(p.Height))).ToList();
        }

        public int PageCount => _sizes.Count;

        public Page OpenPage(int index) => new Page(_sizes[index].Width, _sizes[index].Height);

        public void Close() { }

        public sealed class Page : Java.Lang.Object
        {
            internal Page(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }
            public int Height { get; }

            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
                var clip = destClip ?? new Rect(0, 0, destination.Width, destination.Height);
                using (var canvas = new SKCanvas(destination.Pixels))
                using (var white = new SKPaint { Color = SKColors.White })
                    canvas.DrawRect(new SKRect(clip.Left, clip.Top, clip.Right, clip.Bottom), white);
            }

            public void Close() { }
        }
    }
}
