using Android.Gms.Ads;
using Talnodex.Epsilon.Renderers.AdMob;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdMobView), typeof(Talnodex.Epsilon.Droid.Renderers.AdMob.AdMobRenderer))]

namespace Talnodex.Epsilon.Droid.Renderers.AdMob
{
    /// <summary>
    /// Creates the banner AdView once, the first time a non-null element is attached.
    /// </summary>
    public class AdMobRenderer : ViewRenderer<AdMobView, Android.Gms.Ads.AdView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);


            // Later element changes reuse the existing view, so its size and unit id are not
            // updated.
            if (Control == null && e.NewElement != null)
            {
                var adView = new Android.Gms.Ads.AdView(Forms.Context);
                adView.AdListener = new AdmobBannerListener(e.NewElement, adView);
                adView.AdSize = MapSize(e.NewElement.AdSize);
                adView.AdUnitId = e.NewElement.AdUnitId;

                var request = new AdRequest.Builder();
                request.AddTestDevice("TEST_DEVICE_ID_1");
                request.AddTestDevice("TEST_DEVICE_ID_2");
                request.AddTestDevice("TEST_DEVICE_ID_3");

                adView.LoadAd(request.Build());

                SetNativeControl(adView);
            }
        }

        /// <summary>
        /// Any AdSizeEx value without a case falls back to the standard banner size.
        /// </summary>
        AdSize MapSize(AdSizeEx adSize)
        {
            switch (adSize)
            {
                case AdSizeEx.Banner:
                    return AdSize.Banner;
                case AdSizeEx.Fluid:
                    return AdSize.Fluid;
                case AdSizeEx.FullBanner:
                    return AdSize.FullBanner;
                case AdSizeEx.LargeBanner:
                    return AdSize.LargeBanner;
                case AdSizeEx.Leaderboard:
                    return AdSize.Leaderboard;
                case AdSizeEx.MediumRectangle:
                    return AdSize.MediumRectangle;
                case AdSizeEx.SmartBanner:
                    return AdSize.SmartBanner;
                case AdSizeEx.WideSkyscraper:
                    return AdSize.WideSkyscraper;
                default:
                    return AdSize.Banner;
            }
        }
    }

    /// <summary>
    /// Reports the loaded banner's size back to the shared AdMobView in device-independent units.
    /// </summary>
    public class AdmobBannerListener : AdListener
    {
        readonly AdMobView _adModView;
        readonly Android.Gms.Ads.AdView _adView;

        public AdmobBannerListener(AdMobView holder, Android.Gms.Ads.AdView adView)
        {
            _adModView = holder;
            _adView = adView;
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            // Dividing pixels by density gives dp, for example 960 px at density 3.0 is 320.
            var scale = Forms.Context.Resources.DisplayMetrics.Density;
            var width = _adView.AdSize.GetWidthInPixels(Forms.Context);
            var height = _adView.AdSize.GetHeightInPixels(Forms.Context);
            this._adModView.OnAdMobViewLoaded(width / scale, height / scale);
        }
    }
}
