/*
 * Builds the app's navigation shell around the main page, and on start loads an interstitial ad if
 * a platform ad service is registered, then sends device details to a service view model.
 */
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.Renderers.AdMob;
using Talnodex.Epsilon.Views;
using FormsToolkit;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using PCLStorage;
using Xamarin.Forms;

namespace Talnodex.Epsilon
{
    public partial class App
    {
        public static double ScreenWidth;
        public static double ScreenHeight;

        public App()
        {
            // Loads the XAML-declared resources before the main page is built, so that page can
            // use them.
            InitializeComponent();
            MainPage = new NavigationPage(new MainPage())
            {
                BarTextColor = Color.White
            };
        }

        protected override void OnStart()
        {
            var adMobInterstitial = DependencyService.Get<IAdMobInterstitial>();
            // The ad is skipped when no platform implementation is registered, and startup
            // continues.
            if (adMobInterstitial != null)
            {
                adMobInterstitial.AdUnitId = AdmobId.AdsInterstitial;
                adMobInterstitial.Load();
            }

            var deviceOperaciones = DependencyService.Get<IDevice>();
            var op = new ViewModels.ServiceViewModel();
            // Passes the device id, model, OS version and the app's package name.
            op.GetLastUsed(CrossDeviceInfo.Current.Id, CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Version, deviceOperaciones.PackageName);
        }
    }
}
