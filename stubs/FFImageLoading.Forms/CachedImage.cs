// Stand-in for FFImageLoading: the cached image view and the two transformations the app builds.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class RotateTransformation : FFImageLoading.Work.ITransformation
    {
        public RotateTransformation(double degrees, bool ccw, bool resize)
        {
            Degrees = degrees;
            CCW = ccw;
            Resize = resize;
        }

        public double Degrees { get; }
        public bool CCW { get; }
        public bool Resize { get; }
    }

    public class TintTransformation : FFImageLoading.Work.ITransformation
    {
        public TintTransformation(int r, int g, int b, int a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }
        public bool EnableSolidColor { get; set; }
    }
}
