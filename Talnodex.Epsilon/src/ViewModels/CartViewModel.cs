/*
 * Builds the store screen's two lists from in-app billing state. After the purchase data has
 * loaded, each of the two products is placed either in PurchasedItems as unlocked or in
 * AvailableItems as locked, depending on whether its product id appears among the purchased
 * products. The empty-state flags are computed from the collection counts, so change notifications
 * are raised for them explicitly once the lists are rebuilt.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using MvvmHelpers;

using Xamarin.Forms;

using Plugin.InAppBilling;

using Talnodex.Epsilon.Models;
using Talnodex.Epsilon.IAP;

namespace Talnodex.Epsilon.ViewModels
{
    public class CartViewModel : ServiceViewModel
    {
        public ObservableRangeCollection<CartItem> AvailableItems { get; } = new ObservableRangeCollection<CartItem>();
        public ObservableRangeCollection<CartItem> PurchasedItems { get; } = new ObservableRangeCollection<CartItem>();
        public Command LoadItemsCommand { get; set; }

        /// <summary>
        /// Computed properties, so bindings only refresh when OnPropertyChanged is raised for them
        /// by name.
        /// </summary>
        public bool IsAvailableItemsEmpty => AvailableItems.Count <= 0;
        public bool IsPurchasedItemsEmpty => PurchasedItems.Count <= 0;

        public CartViewModel()
        {
            LoadItemsCommand = new Command(async () => { await ExecuteLoadItemsCommand(); });
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            // Purchase data must be loaded before PurchasedProducts is checked, or every product
            // would be listed as available.
            await IAPServices.EnsureDataLoaded();

            // Both lists are cleared first so that running the command again rebuilds them instead
            // of appending duplicate entries.
            AvailableItems.Clear();
            PurchasedItems.Clear();

            // RemoveAds
            if (IAPServices.PurchasedProducts.Any(p => p.ProductId == IAPConstants.RemoveAds))
            {
                // A product shows up in exactly one of the two lists, so with one of two products
                // bought each list holds one item.
                PurchasedItems.Add(
                    new CartItem
                    {
                        ProductId = IAPConstants.RemoveAds,
                        Name = "Remove Ads",
                        Icon = "ic_block",
                        Status = PurchaseStatus.Unlocked
                    });
            }
            else
            {
                AvailableItems.Add(
                    new CartItem
                    {
                        ProductId = IAPConstants.RemoveAds,
                        Name = "Remove Ads",
                        Icon = "ic_block",
                        Status = PurchaseStatus.Locked
                    });
            }

            // Unlimited
            if (IAPServices.PurchasedProducts.Any(p => p.ProductId == IAPConstants.Unlimited))
            {
                PurchasedItems.Add(
                    new CartItem
                    {
                        ProductId = IAPConstants.Unlimited,
                        Name = "Unlimited",
                        Icon = "ic_unlimited",
                        Status = PurchaseStatus.Unlocked
                    });
            }
            else
            {
                AvailableItems.Add(
                    new CartItem
                    {
                        ProductId = IAPConstants.Unlimited,
                        Name = "Unlimited",
                        Icon = "ic_unlimited",
                        Status = PurchaseStatus.Locked
                    });
            }

            OnPropertyChanged(nameof(AvailableItems));
            OnPropertyChanged(nameof(PurchasedItems));

            // These notifications come after both lists are filled, so the flags are read against
            // their final counts.
            OnPropertyChanged(nameof(IsAvailableItemsEmpty));
            OnPropertyChanged(nameof(IsPurchasedItemsEmpty));

            IsBusy = false;
        }
    }
}
