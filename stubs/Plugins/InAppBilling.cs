// Stand-in for Plugin.InAppBilling (CrossInAppBilling): a store that answers unpaid; only a test's own call records a purchase.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }
}

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        static readonly object Gate = new object();
        static InAppBillingStore current;
        static readonly List<string> Purchased = new List<string>();

        /// <summary>The store connection; a new one when none is open.</summary>
        public static InAppBillingStore Current
        {
            get
            {
                lock (Gate)
                {
                    return current ?? (current = new InAppBillingStore());
                }
            }
        }

        public static void Dispose()
        {
            lock (Gate)
            {
                current = null;
            }
        }

        /// <summary>
        /// Test switch: records a purchase of the product, which GetPurchasesAsync lists from then
        /// on (for the rest of the process). Nothing in the app calls it.
        /// </summary>
        public static void RecordPurchase(string productId)
        {
            lock (Gate)
            {
                if (!Purchased.Contains(productId))
                    Purchased.Add(productId);
            }
        }

        internal static List<string> PurchasedIds()
        {
            lock (Gate)
            {
                return Purchased.ToList();
            }
        }
    }

    public class InAppBillingStore
    {
        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>Lists the asked products.</summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var products = productIds.Select(id => new InAppBillingProduct { ProductId = id, Name = id, LocalizedPrice = "$0.99" }).ToList();
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(products);
        }

        /// <summary>Only purchases a test has recorded.</summary>
        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            var purchases = CrossInAppBilling.PurchasedIds().Select(id => new InAppBillingPurchase { ProductId = id }).ToList();
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(purchases);
        }

        /// <summary>Unpaid: the purchase never completes, so the answer is null.</summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            return Task.FromResult<InAppBillingPurchase>(null);
        }
    }
}
