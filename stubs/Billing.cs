// Stand-in for the store's billing (in-app purchases): nothing is paid unless a test sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class BillingService
    {
        static readonly HashSet<string> registered = new HashSet<string>();
        static readonly HashSet<string> paid = new HashSet<string>();

        public static void Register(string productId) => registered.Add(productId);
        public static bool IsRegistered(string productId) => registered.Contains(productId);
        public static bool IsPaid(string productId) => paid.Contains(productId);

        // Tests only.
        public static void SetPaid(string productId, bool isPaid)
        {
            if (isPaid) paid.Add(productId);
            else paid.Remove(productId);
        }

        public static void Buy(string productId, Action<bool> done)
        {
            Debug.Log("Billing: buy " + productId + (IsPaid(productId) ? ": paid" : ": unpaid"));
            done(IsPaid(productId));
        }
    }
}
