/*
 * Shows the saved compression level and photo size as the details of two cells, opens popup pages
 * to change them, and refreshes both details on construction and whenever a SettingsChanged
 * message is published.
 */
using Plugin.Settings;

namespace Talnodex.Epsilon.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage
    {


        public SettingsPage()
        {
            InitializeComponent();


            // Clears handlers already registered under this key, so building the page again does
            // not stack extra refresh callbacks.
            FormsToolkit.MessagingService.Current.Unsubscribe(Constants.MessageKeys.SettingsChanged);
            FormsToolkit.MessagingService.Current.Subscribe(Constants.MessageKeys.SettingsChanged, (FormsToolkit.IMessagingService service) =>
            {
                UpdateSettingDetails();
            });


            // Fills the details immediately, since no message arrives during construction.
            UpdateSettingDetails();
        }

        private async void CellCompression_OnTapped(object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SettingsCompressPage());
        }

        private async void CellSize_OnTapped(object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SettingsSizePage());
        }

        private void UpdateSettingDetails()
        {
            string val = string.Empty;
            // The stored integer is cast straight to the enum.
            var compress = (Helpers.CompressionLevel)Helpers.Settings.CompressLevel;

            if (compress == Helpers.CompressionLevel.Custom)
            {
                // A Custom level appends its stored percentage, so a custom value of 75 displays
                // "Custom (75%)".
                val = string.Format("{0} ({1}%)", compress, Helpers.Settings.CustomCompressLevel);
            }
            else {
                val = compress.ToString();
            }
            cellCompression.Detail = val;



            string size = string.Empty;
            var imageSize = (Plugin.Media.Abstractions.PhotoSize)Helpers.Settings.PhotoSize;
            if (imageSize == Plugin.Media.Abstractions.PhotoSize.Custom)
            {
                // Photo size follows the same pattern as compression.
                size = string.Format("{0} ({1}%)", imageSize, Helpers.Settings.CustomPhotoSize);
            }
            else {
                size = imageSize.ToString();
            }
            cellSize.Detail = size;
        }
    }

}
