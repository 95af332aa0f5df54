// Stands in for the Unity IAP store (namespace UnityEngine.Purchasing) that BillingManager uses:
// products with prices, and purchases that answer unpaid (declined). Only a test's own call sets
// Paid; nothing in the game can. A paid purchase hands back its fields (package, product, token).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        /// <summary>Set only by a test's own call; default false = every purchase is declined.</summary>
        public static bool Paid;

        static Dictionary<string, float> s_Products;

        /// <summary>The purchase fields the store hands back with a paid purchase.</summary>
        public class Receipt
        {
            public string PackageName = "com.alrivex.battlecat";
            public string ProductId;
            public string Token;
        }

        /// <summary>product id -> price in dollars.</summary>
        public static void Initialize(IDictionary<string, float> products)
        {
            s_Products = new Dictionary<string, float>(products);
        }

        public static bool IsInitialized { get { return s_Products != null; } }

        /// <summary>"$0.99" for a known product; null for an unknown one.</summary>
        public static string GetLocalizedPrice(string productId)
        {
            if (s_Products == null || productId == null || !s_Products.TryGetValue(productId, out float fPrice))
                return null;
            return "$" + fPrice.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>The receipt only when Paid and the product is known; otherwise null.</summary>
        public static Receipt Purchase(string productId)
        {
            bool bPaid = Paid && GetLocalizedPrice(productId) != null;
            Debug.Log("[Store stand-in] Purchase " + productId + ": " + (bPaid ? "paid" : "declined"));
            return bPaid ? new Receipt { ProductId = productId, Token = System.Guid.NewGuid().ToString("N") } : null;
        }
    }
}
