/*
 * A tabbed page that lists cart items from its CartViewModel and lets the user buy an available
 * item through the in-app billing plugin. A successful purchase sets the matching Settings flag,
 * reloads purchased products through IAPServices and refreshes the lists. After a purchase call
 * returns, the attempt is recorded through ViewModel.InsertPurchase with device details, whether
 * or not a purchase came back. The billing connection is closed in a finally block whatever the
 * outcome.
 */
using Plugin.DeviceInfo;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.IAP;
using Talnodex.Epsilon.Interfaces;
using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.Renderers.ListView;
using Talnodex.Epsilon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talnodex.Epsilon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : TabbedPage
    {
        public CartViewModel ViewModel { get; } = new CartViewModel();

        public CartPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // IsInitialized is kept on the view model, so the load runs only on the first
            // appearance and not each time the tab is shown again.
            if (ViewModel.IsInitialized) return;
            ViewModel.IsInitialized = true;

            // Loading is skipped if either list already holds items.
            if (ViewModel.PurchasedItems.Count == 0 && ViewModel.AvailableItems.Count == 0)
            {
                ViewModel.LoadItemsCommand.Execute(null);
            }
        }

        /// <summary>
        /// The selection is cleared first so the same row can be tapped again, and taps on anything
        /// other than a CartItem are ignored.
        /// </summary>
        private async void AvailableItems_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListViewEx)sender).SelectedItem = null;

            var item = e.Item as CartItem;
            if (item == null)
            {
                return;
            }

            try
            {
                if (!await CrossInAppBilling.Current.ConnectAsync())
                {
                    await DisplayAlert("Connectivity Error", "Unable to connect to the internet.", "OK");
                    return;
                }

                // A null result means no purchase was made, so no flags are changed.
                var purchase = await CrossInAppBilling.Current.PurchaseAsync(item.ProductId, ItemType.InAppPurchase, "payload", new IAPVerify());

                if (purchase != null)
                {
                    if (item.ProductId == IAPConstants.Unlimited)
                    {
                        Settings.IsUnlimited = true;
                    }
                    if (item.ProductId == IAPConstants.RemoveAds)
                    {
                        Settings.HasAds = false;
                    }

                    // Purchased products are reloaded before the lists are refreshed, so the
                    // refresh reflects the new purchase.
                    await IAPServices.LoadPurchased();
                    ViewModel.LoadItemsCommand.Execute(null);
                }

                var device = DependencyService.Get<IDevice>();

                // This still runs when purchase is null and records the attempt with a false flag.
                await ViewModel.InsertPurchase(
                CrossDeviceInfo.Current.Platform.ToString(),
                CrossDeviceInfo.Current.Id,
                CrossDeviceInfo.Current.Model,
                CrossDeviceInfo.Current.Version,
                device.PackageName,
                device.VersionCode.ToString(),
                item.ProductId,
                purchase != null
            );
            }
            catch (Exception)
            {
            }
            finally
            {
                // Errors from disconnecting are swallowed so they cannot escape this async void
                // handler.
                try
                {
                    await CrossInAppBilling.Current.DisconnectAsync();
                }
                catch { }
            }
        }

        /// <summary>
        /// Purchased items have no action, so tapping one only clears the selection.
        /// </summary>
        private void PurchasedItems_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListViewEx)sender).SelectedItem = null;
        }
    }
}
