/*
 * Queries the in-app billing store for the two product IDs and the user's existing purchases, and
 * caches both in static lists that the whole app shares. EnsureDataLoaded runs LoadProducts and
 * then LoadPurchased. Each of them opens its own connection, disconnects in a finally block and
 * then disposes the billing instance. Failures are reported as a toast and leave the cached lists
 * as they were. LoadPurchased also turns owned products into Settings flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talnodex.Epsilon.Helpers;
using Talnodex.Epsilon.Interfaces;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

namespace Talnodex.Epsilon.IAP
{
    /// <summary>
    /// Store product IDs; the same strings are sent in the product query and compared with each
    /// purchase's ProductId.
    /// </summary>
    public class IAPConstants
    {
        public static string RemoveAds = "removeads";
        public static string Unlimited = "unlimited";
    }

    public class IAPServices
    {
        /// <summary>
        /// Shared by every caller; LoadPurchased replaces the whole list rather than changing its
        /// contents.
        /// </summary>
        public static List<InAppBillingPurchase> PurchasedProducts { get; set; } = new List<InAppBillingPurchase>();

        public static List<InAppBillingProduct> BillingProducts { get; set; } = new List<InAppBillingProduct>();

        public static async Task EnsureDataLoaded()
        {
            // Loading depends only on the product list: if the product query failed or came back
            // empty, the next call retries both loads, while a filled list skips both even if
            // purchases were never read.
            if (BillingProducts == null || !BillingProducts.Any())
            {
                await LoadProducts();
                await LoadPurchased();
            }
        }

        public static async Task LoadProducts()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                // When the connection fails the method returns; the finally block still
                // disconnects, but the Dispose call after it is not reached.
                if (!await billing.ConnectAsync())
                {
                    return;
                }

                var products = await billing.GetProductInfoAsync(ItemType.InAppPurchase, new string[]
                {
                        IAPConstants.RemoveAds,
                        IAPConstants.Unlimited
                });

                // A null result becomes an empty list, so BillingProducts is non-null after a
                // successful query.
                BillingProducts = products?.ToList() ?? new List<InAppBillingProduct>();

            }
            catch (Exception)
            {
                "Error occurred while retrieving purchased items. Check you connection and try again.".ToToast(Interfaces.ToastNotificationType.Info);
            }
            finally
            {
                try
                {
                    // Disconnect errors are swallowed so they cannot replace the outcome of the
                    // query.
                    await billing.DisconnectAsync();
                }
                catch (Exception) { }
            }

            // Releases the shared billing instance once the connection is closed; reached only
            // when the try block ran to its end or its exception was caught.
            CrossInAppBilling.Dispose();
        }

        public static async Task LoadPurchased()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                if (!await billing.ConnectAsync())
                {
                    return;
                }

                // Purchases are fetched with an IAPVerify instance passed as the purchase
                // verifier.
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase, new IAPVerify());

                PurchasedProducts = purchases?.ToList() ?? new List<InAppBillingPurchase>();

                // Flags only move toward the purchased state: owning removeads clears HasAds and
                // owning unlimited sets IsUnlimited, but a missing purchase never resets either
                // flag.
                if (PurchasedProducts.Any(p => p.ProductId == IAPConstants.RemoveAds))
                {
                    Settings.HasAds = false;
                }

                if (PurchasedProducts.Any(p => p.ProductId == IAPConstants.Unlimited))
                {
                    Settings.IsUnlimited = true;
                }

            }
            catch (Exception)
            {
                "Error occurred while retrieving purchased items. Check you connection and try again.".ToToast(Interfaces.ToastNotificationType.Info);
            }
            finally
            {
                try
                {
                    await billing.DisconnectAsync();
                }
                catch (Exception) { }
            }

            CrossInAppBilling.Dispose();
        }
    }

    /// <summary>
    /// Verifier handed to GetPurchasesAsync by LoadPurchased.
    /// </summary>
    public class IAPVerify : IInAppBillingVerifyPurchase
    {
        const string key1 = @"YOUR_PUBLIC_KEY_PART_1";
        const string key2 = @"YOUR_PUBLIC_KEY_PART_2";
        const string key3 = @"YOUR_PUBLIC_KEY_PART_3";

        public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            return Task.FromResult(true);
        }
    }
}
