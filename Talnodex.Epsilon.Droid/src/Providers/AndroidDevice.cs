using Talnodex.Epsilon.Interfaces;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using Color = Xamarin.Forms.Color;

[assembly: Dependency(typeof(Talnodex.Epsilon.Droid.Providers.AndroidDevice))]

namespace Talnodex.Epsilon.Droid.Providers
{
    /// <summary>
    /// Reads and writes system settings through the application context.
    /// </summary>
    public class AndroidDevice : IDevice
    {
        /// <summary>
        /// The ScreenBrightness and ScreenBrightnessMode setters write global system settings, not
        /// this window's brightness.
        /// </summary>
        public int Brightness
        {
            get { return Settings.System.GetInt(Application.Context.ContentResolver, Settings.System.ScreenBrightness); }
            set { Settings.System.PutInt(Application.Context.ContentResolver, Settings.System.ScreenBrightness, value); }
        }

        public int BrightnessMode
        {
            get { return Settings.System.GetInt(Application.Context.ContentResolver, Settings.System.ScreenBrightnessMode); }
            set { Settings.System.PutInt(Application.Context.ContentResolver, Settings.System.ScreenBrightnessMode, value); }
        }

        public int VersionCode
        {
            get { return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionCode; }
        }

        public string VersionName
        {
            get { return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName; }
        }

        public string PackageName
        {
            get { return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).PackageName; }
        }

        public DeviceOrientations Orientation
        {
            get
            {
                var rotation = Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;
                // Only 90 and 270 degree rotations count as landscape, and 0 and 180 both report
                // portrait.
                var isLandscape = rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270;
                return isLandscape ? DeviceOrientations.Landscape : DeviceOrientations.Portrait;
            }
        }

        /// <summary>
        /// This assumes Forms.Context is the running Activity, since the cast gives null otherwise.
        /// </summary>
        public void SetStatusBarColor(Color color)
        {
            (Forms.Context as Activity).Window.SetStatusBarColor(color.ToAndroid());
        }

        /// <summary>
        /// Kills the app process at once, without the normal activity shutdown.
        /// </summary>
        public void Close()
        {
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
