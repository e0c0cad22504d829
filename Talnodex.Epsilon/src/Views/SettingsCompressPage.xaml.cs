/*
 * Lets the user pick a compression level from five radio buttons, whose Text must match
 * CompressionLevel names, with a slider and label showing the percentage. OnAppearing checks the
 * radio for the saved level and runs CompressSelected while _isInit is still true, so restoring
 * never saves. After that, picking a preset saves at once through SaveSelected, while Custom
 * enables the slider and waits for OK. Saving stores the level and slider value, broadcasts
 * SettingsChanged and closes the popup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.Renderers.View;
using FormsToolkit;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Talnodex.Epsilon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsCompressPage
    {
        #region Member Variables

        /// <summary>
        /// True from construction until OnAppearing finishes restoring the saved choice; while set,
        /// CompressSelected neither saves nor closes the page.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// The radios act as one exclusive group because CompressSelected unchecks all but the
        /// chosen one.
        /// </summary>
        private readonly List<RadioButtonEx> _options = new List<RadioButtonEx>();

        #endregion
        #region Constructors

        public SettingsCompressPage()
        {
            InitializeComponent();
            _options.Add(radSmall);
            _options.Add(radMedium);
            _options.Add(radLarge);
            _options.Add(radFull);
            _options.Add(radCustom);
            _isInit = true;

        }

        #endregion
        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            
            // The level is stored as an int, and Enum.Parse accepts its numeric text, so 2 becomes
            // the member with value 2, whose name is then compared with each radio Text; if none
            // matches, nothing is checked.
            var level = (CompressionLevel)System.Enum.Parse(typeof(CompressionLevel), Settings.CompressLevel.ToString());

            foreach (RadioButtonEx option in _options)
            {
                if (option.Text != level.ToString()) continue;
                
                option.Checked = true;
                await CompressSelected(option);
                break;
            }

            _isInit = false;
        }

        #endregion

        #region Event Handlers

        private async void Compression_OnCheckedChange(object sender, CheckedChangeEventArgs e)
        {
            // Unchecking a radio also raises this event; CompressSelected returns early for those.
            if (!(sender is RadioButtonEx radio)) return;

            await CompressSelected(radio);
        }

        private void SliderCompressLevel_OnValueChanged(object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            lblCompressLevel.Text = $"{System.Convert.ToInt32(sliderCompressLevel.Value)}%";
        }

        private async void BtnOk_OnClicked(object sender, System.EventArgs e)
        {
            await SaveSelected();
        }
        
        #endregion

        #region Methods

        async Task CompressSelected(RadioButtonEx radio)
        {
            if (!radio.Checked) return;

            foreach (RadioButtonEx option in _options)
            {
                if (option != radio)
                    option.Checked = false;
            }

            // Presets lock the slider to a fixed value; only the Custom case turns it back on.
            sliderCompressLevel.IsEnabled = false;
            var level = (CompressionLevel) System.Enum.Parse(typeof(CompressionLevel), radio.Text);
            switch (level)
            {
                case CompressionLevel.Small:
                    sliderCompressLevel.Value = 25;
                    lblCompressLevel.Text = "25%";
                    break;
                case CompressionLevel.Medium:
                    sliderCompressLevel.Value = 50;
                    lblCompressLevel.Text = "50%";
                    break;
                case CompressionLevel.Large:
                    sliderCompressLevel.Value = 75;
                    lblCompressLevel.Text = "75%";
                    break;
                case CompressionLevel.Full:
                    sliderCompressLevel.Value = 100;
                    lblCompressLevel.Text = "100%";
                    break;
                case CompressionLevel.Custom:
                    sliderCompressLevel.Value = Settings.CustomCompressLevel;
                    lblCompressLevel.Text = $"{Settings.CustomCompressLevel}%";
                    sliderCompressLevel.IsEnabled = true;
                    break;
            }

            // Custom does not save here, so the slider can be adjusted before OK is pressed.
            if (level != CompressionLevel.Custom && !_isInit)
            {
                 await SaveSelected();
            }
        }

        async Task SaveSelected()
        {
            foreach (RadioButtonEx radio in _options)
            {
                if (!radio.Checked) continue;
                Settings.CompressLevel = (int)(CompressionLevel)System.Enum.Parse(typeof(CompressionLevel), radio.Text);
                // The slider value is stored for presets too, so choosing Small also sets the
                // custom level to 25.
                Settings.CustomCompressLevel = System.Convert.ToInt32(sliderCompressLevel.Value);
                break;
            }
            
            MessagingService.Current.SendMessage(Constants.MessageKeys.SettingsChanged);
            await PopupNavigation.Instance.PopAsync();
        }
        
        #endregion
    }
}
