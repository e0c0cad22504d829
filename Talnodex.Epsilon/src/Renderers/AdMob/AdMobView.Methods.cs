/*
 * Ad size choices and an interstitial ad contract (unit id, Load, Show). Preserve marks the types'
 * members so the linker keeps them.
 */
using Xamarin.Forms.Internals;

namespace Talnodex.Epsilon.Renderers.AdMob
{
    [Preserve(AllMembers = true)]
    public enum AdSizeEx
    {
        Banner,
        Fluid,
        FullBanner,
        LargeBanner,
        Leaderboard,
        MediumRectangle,
        SmartBanner,
        WideSkyscraper,
    }

    [Preserve(AllMembers = true)]
    public interface IAdMobInterstitial
    {
        string AdUnitId { get; set; }

        void Load();
        void Show();
    }
}
