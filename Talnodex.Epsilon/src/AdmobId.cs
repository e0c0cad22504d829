/*
 * Holds the interstitial and small-banner ad unit identifiers as mutable static strings.
 */
namespace Talnodex.Epsilon
{
    public class AdmobId
    {
        public static string AdsInterstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
        public static string AdsSmallBanner = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
    }
}
