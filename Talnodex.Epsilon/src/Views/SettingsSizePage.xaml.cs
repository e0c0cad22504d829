/*
 * Lets the user pick a photo size from five radio buttons, shows its percentage on a slider that
 * can only be edited for the custom choice, and stores the result in Settings. When the page
 * appears, the stored size is checked and applied without saving, because the init flag holds
 * saving back. After that, checking a preset saves at once, while a custom size waits for the OK
 * button. Saving writes both the size and the slider value, broadcasts a settings-changed message
 * and pops the popup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talnodex.Epsilon.Helpers;
using FormsToolkit;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talnodex.Epsilon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSizePage
    {
        /// <summary>
        /// Buttons are mapped to PhotoSize by their Text, which has to parse as a PhotoSize member
        /// name.
        /// </summary>
        private readonly List<Renderers.View.RadioButtonEx> _options = new List<Renderers.View.RadioButtonEx>();
        /// <summary>
        /// Stays true from construction until the first OnAppearing finishes, so restoring the
        /// stored choice does not save and pop the popup.
        /// </summary>
        private bool _isInit;

        public SettingsSizePage()
        {

            InitializeComponent();

            _options.Add(radSmall);
            _options.Add(radMedium);
            _options.Add(radLarge);
            _options.Add(radFull);
            _options.Add(radCustom);

            _isInit = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Settings stores the size as an int, and parsing its text gives the matching enum
            // member, whose name is then compared with each button's Text.
            var currentPhotoSize =
                (PhotoSize) Enum.Parse(typeof (PhotoSize), Settings.PhotoSize.ToString());

            foreach (var radio in _options)
            {
                if (radio.Text == currentPhotoSize.ToString())
                {
                    radio.Checked = true;
                    // Awaited so the slider and label show the stored size while _isInit still
                    // holds saving back.
                    await PhotoSizeSelected(radio);
                    break;
                }
            }

            _isInit = false;
        }

        async private void Resize_OnCheckedChange(object sender, Renderers.View.CheckedChangeEventArgs e)
        {
            var radio = sender as Renderers.View.RadioButtonEx;
            if (radio == null)
                return;

            await PhotoSizeSelected(radio);
        }

        private void SliderPhotoSizeLevel_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblPhotoSize.Text = $"{Convert.ToInt32(sliderPhotoSize.Value)}%";
        }

        async private void BtnOk_OnClicked(object sender, EventArgs e)
        {
            await SaveSelected();
        }

        async private Task PhotoSizeSelected(Renderers.View.RadioButtonEx radio)
        {
            // Events for a button being unchecked do nothing; only the newly checked button drives
            // the update.
            if (!radio.Checked)
                return;

            // The buttons are kept mutually exclusive by hand.
            foreach (var rad in _options)
            {
                if (rad != radio)
                    rad.Checked = false;
            }

            // The slider stays disabled unless the Custom case below turns it back on.
            sliderPhotoSize.IsEnabled = false;

            var photoSize = (PhotoSize) Enum.Parse(typeof (PhotoSize), radio.Text);

            switch (photoSize)
            {
                case PhotoSize.Small:
                    sliderPhotoSize.Value = 25;
                    lblPhotoSize.Text = "25%";
                    break;
                case PhotoSize.Medium:
                    sliderPhotoSize.Value = 50;
                    lblPhotoSize.Text = "50%";
                    break;
                case PhotoSize.Large:
                    sliderPhotoSize.Value = 75;
                    lblPhotoSize.Text = "75%";
                    break;
                case PhotoSize.Full:
                    sliderPhotoSize.Value = 100;
                    lblPhotoSize.Text = "100%";
                    break;
                case PhotoSize.Custom:
                    // Custom restores the last saved slider value instead of a fixed percentage.
                    sliderPhotoSize.Value = Settings.CustomPhotoSize;
                    lblPhotoSize.Text = $"{Settings.CustomPhotoSize}%";
                    sliderPhotoSize.IsEnabled = true;
                    break;
            }

            // Custom is not saved here, so the user can move the slider first and confirm with OK.
            if (photoSize != PhotoSize.Custom && !_isInit)
                await SaveSelected();
        }

        async private Task SaveSelected()
        {
            foreach (var radio in _options)
            {
                if (radio.Checked)
                {
                    Settings.PhotoSize = (int) Enum.Parse(typeof (PhotoSize), radio.Text);
                    // The slider value is stored for every choice, so picking Large also sets
                    // CustomPhotoSize to 75.
                    Settings.CustomPhotoSize = Convert.ToInt32(sliderPhotoSize.Value);
                    break;
                }
            }

            MessagingService.Current.SendMessage(Constants.MessageKeys.SettingsChanged);
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
