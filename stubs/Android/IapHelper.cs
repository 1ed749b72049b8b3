// Stands in for com.uxlib.iap.googleplay.IapHelper, the Google Play billing side of uxLib: every purchase answers unpaid (user cancelled) unless a test called PayNextPurchase.
using System.Text.Json;
using com.unity3d.player;
using UnityEngine;

namespace com.uxlib.iap.googleplay
{
    public class IapHelper
    {
        const string UnityObject = "uxIapManager";
        const int IAP_OK = 0;
        const int IAP_USER_CANCELED = 1;

        static IapHelper _instance;
        static bool _payNext;

        int _lastRequestId;

        public static IapHelper getInstance()
        {
            if (_instance == null)
                _instance = new IapHelper();
            return _instance;
        }

        /// <summary>
        /// Tests only: the next purchase answers paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            _payNext = true;
        }

        public void start()
        {
            UnityPlayer.UnitySendMessage(UnityObject, "OnStarted", IAP_OK.ToString());
        }

        public int requestProductsDetails(string[] productIds)
        {
            int requestId = ++_lastRequestId;
            UnityPlayer.UnitySendMessage(UnityObject, "OnProductsDetailsResponse",
                JsonSerializer.Serialize(new { requestId = requestId, resultCode = IAP_OK, data = System.Array.ConvertAll(productIds, id => new { productId = id, price = "$0.99" }) }));
            return requestId;
        }

        public int purchaseConsumable(string productId, string developerPayload)
        {
            return Purchase(productId);
        }

        public int purchaseNonConsumable(string productId, string developerPayload)
        {
            return Purchase(productId);
        }

        int Purchase(string productId)
        {
            int requestId = ++_lastRequestId;
            int resultCode = _payNext ? IAP_OK : IAP_USER_CANCELED;
            string resultMessage = _payNext ? "Paid" : "User canceled";
            _payNext = false;

            Debug.Log("Google Play billing: " + productId + ": " + resultMessage);
            UnityPlayer.UnitySendMessage(UnityObject, "OnPurchasingResponse",
                JsonSerializer.Serialize(new { requestId = requestId, resultCode = resultCode, resultMessage = resultMessage }));
            return requestId;
        }
    }
}
