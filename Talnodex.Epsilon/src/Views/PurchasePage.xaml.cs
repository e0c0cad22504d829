/*
 * Shows the purchase prompt that offers the one-time unlimited in-app purchase as an alternative
 * to waiting, and starts the pending conversion once the user is unlimited. The constructor builds
 * the prompt text and labels the button with the price from the already-loaded billing products.
 * The click handler either skips billing for users already marked unlimited, or connects, buys,
 * records the attempt through the view model and then disconnects. StartConvertFile sends the
 * conversion message and pops the top popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.IAP;
using FormsToolkit;
using Plugin.DeviceInfo;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talnodex.Epsilon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchasePage
    {
        /// <summary>
        /// Null when BindingContext is not a MainViewModel; the InsertPurchase call would then
        /// throw and be swallowed by the empty catch.
        /// </summary>
        protected ViewModels.MainViewModel ViewModel => BindingContext as ViewModels.MainViewModel;

        public PurchasePage (long wait)
        {
            InitializeComponent();

            // wait is in minutes; the text below shows whole hours (days included) and minutes,
            // so 1500 reads as "25 hours, 0 minutes".
            var time = TimeSpan.FromMinutes(wait);

            FormattedString formattedValue = new FormattedString
            {
                Spans = {
                    new Span { Text = "Purchase " },
                    new Span { Text = "Unlimited Compress ", FontAttributes = FontAttributes.Bold},
                    new Span { Text = "once and have your conversion within seconds" },
                    new Span { Text = Environment.NewLine + "or" + Environment.NewLine },
                    new Span { Text = $"Wait for: {(int)time.TotalHours} hours, {time.Minutes} minutes" },
                }
            };

            lblText.FormattedText = formattedValue;

            var purchase = IAPServices.BillingProducts.FirstOrDefault(p => p.ProductId == IAPConstants.Unlimited);
            // When no product matches, purchase is null and the concatenation yields "Purchase
            // ()".
            btnPurchase.Text = "Purchase (" + purchase?.LocalizedPrice + ")";
        }

        private async void Purchase_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Unlimited users skip billing and the purchase record, but the finally block
                // still runs DisconnectAsync.
                if (Settings.IsUnlimited)
                {
                    await StartConvertFile();
                    return;
                }

                var connected = await CrossInAppBilling.Current.ConnectAsync();

                if (!connected)
                {
                    await DisplayAlert("Connectivity Error", "Unable to connect to the internet.", "OK");
                    return;
                }

                var purchase = await CrossInAppBilling.Current.PurchaseAsync(IAPConstants.Unlimited, ItemType.InAppPurchase, "payload", new IAPVerify());

                if (purchase != null)
                {
                    // The flag is set before converting, so later clicks take the shortcut above
                    // even if reloading purchases fails.
                    Settings.IsUnlimited = true;

                    await StartConvertFile();

                    await IAPServices.LoadPurchased();
                }

                var device = DependencyService.Get<Interfaces.IDevice>();

                // Runs for failed purchases too, with the last argument false when purchase is
                // null.
                await ViewModel.InsertPurchase(CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Id, CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Version, device.PackageName, 
                    device.VersionCode.ToString(), IAPConstants.Unlimited, purchase != null);
            }
            catch(Exception) {}
            finally
            {
                try
                {
                    // Runs on every path, including the early returns; its own try keeps a
                    // disconnect failure from escaping this async void handler.
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Conversion Service call the Convert File
        /// </summary>
        private async Task StartConvertFile()
        {
            MessagingService.Current.SendMessage(Constants.MessageKeys.ConversionSelected);
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
