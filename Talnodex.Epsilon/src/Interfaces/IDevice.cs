/*
 * Platform abstraction for device features: screen brightness, app version and package identity,
 * current orientation, status bar colour and closing the app.
 */
using Xamarin.Forms;

namespace Talnodex.Epsilon.Interfaces
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }

    public interface IDevice
    {
        int Brightness { get; set; }
        int BrightnessMode { get; set; }

        int VersionCode { get; }
        string VersionName { get; }
        string PackageName { get; }

        DeviceOrientations Orientation { get; }

        void SetStatusBarColor(Color color);
        void Close();
    }
}
