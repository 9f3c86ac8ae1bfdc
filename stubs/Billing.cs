// Stand-in for the store's billing (in-app purchases): products are registered; nothing in the game buys.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class BillingService
    {
        static readonly HashSet<string> registered = new HashSet<string>();

        public static void Register(string productId) => registered.Add(productId);
        public static bool IsRegistered(string productId) => registered.Contains(productId);
    }
}
