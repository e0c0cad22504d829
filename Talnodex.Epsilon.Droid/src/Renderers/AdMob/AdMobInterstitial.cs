using Talnodex.Epsilon.Renderers.AdMob;
using Android.Gms.Ads;

[assembly: Xamarin.Forms.Dependency(typeof(Talnodex.Epsilon.Droid.Renderers.AdMob.AdMobInterstitial))]

namespace Talnodex.Epsilon.Droid.Renderers.AdMob
{
    /// <summary>
    /// Wraps one InterstitialAd, which reloads itself after every close so the next Show has an ad
    /// ready.
    /// </summary>
    public class AdMobInterstitial : IAdMobInterstitial
    {
        readonly InterstitialAd _ad;

        public AdMobInterstitial()
        {
            _ad = new InterstitialAd(Android.App.Application.Context);

            // The listener holds this wrapper so that OnAdClosed can call Load again.
            _ad.AdListener = new InterstitialAdListener(this, _ad);
        }

        public string AdUnitId
        {
            get { return _ad.AdUnitId; }
            set
            {
                // The ad unit id is only taken the first time it is set, and later assignments are
                // ignored.
                if (string.IsNullOrEmpty(_ad.AdUnitId))
                {
                    _ad.AdUnitId = value;
                }
            }
        }

        public void Load()
        {
            var request = new AdRequest.Builder();
            request.AddTestDevice("TEST_DEVICE_ID_1");
            request.AddTestDevice("TEST_DEVICE_ID_2");
            request.AddTestDevice("TEST_DEVICE_ID_3");

            _ad.LoadAd(request.Build());
        }

        public void Show()
        {
            if (_ad is null)
            {
                return;
            }

            // When no ad is loaded yet, this call starts a load and shows nothing, so a later Show
            // is needed.
            if (_ad.IsLoaded)
            {
                _ad.Show();
            }
            else
            {
                Load();
            }
        }
    }

    public class InterstitialAdListener : AdListener
    {
        readonly InterstitialAd _ad;
        public InterstitialAdListener(AdMobInterstitial holder, InterstitialAd ad)
        {
            _holder = holder;
            _ad = ad;
        }

        readonly AdMobInterstitial _holder;
        public override void OnAdClosed()
        {
            base.OnAdClosed();
            _holder.Load();
        }
    }
}
