// Stand-in for Google Mobile Ads (Android.Gms.Ads): a plain ad that loads at once and shows as a printed line.
using Android.Content;

namespace Android.Gms.Ads
{
    public abstract class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded() { }

        public virtual void OnAdClosed() { }
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    /// <summary>Sizes in dp; FullWidth is the screen's width, AutoHeight 50 dp.</summary>
    public sealed class AdSize
    {
        public const int FullWidth = -1;
        public const int AutoHeight = -2;

        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize FullBanner = new AdSize(468, 60);
        public static readonly AdSize LargeBanner = new AdSize(320, 100);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize WideSkyscraper = new AdSize(160, 600);
        public static readonly AdSize SmartBanner = new AdSize(FullWidth, AutoHeight);
        // The stand-in gives the fluid size (sized by its container) the smart banner's size.
        public static readonly AdSize Fluid = new AdSize(-3, -4);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public int GetWidthInPixels(Context context)
        {
            var metrics = context.Resources.DisplayMetrics;
            return Width < 0 ? metrics.WidthPixels : (int)(Width * metrics.Density + 0.5f);
        }

        public int GetHeightInPixels(Context context) => (int)((Height < 0 ? 50 : Height) * context.Resources.DisplayMetrics.Density + 0.5f);
    }

    public sealed class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        public void Show()
        {
            if (!IsLoaded)
                return;
            IsLoaded = false;
            StandIn.Phone.Print("ad", "interstitial " + AdUnitId);
            AdListener?.OnAdClosed();
        }
    }

    public sealed class AdView : Views.View
    {
        public AdView(Context context) : base(context) { }

        public AdListener AdListener { get; set; }
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request)
        {
            var density = Context.Resources.DisplayMetrics.Density;
            StandIn.Phone.Print("ad", $"banner {AdSize.GetWidthInPixels(Context) / density}x{AdSize.GetHeightInPixels(Context) / density} {AdUnitId}");
            AdListener?.OnAdLoaded();
        }
    }
}
