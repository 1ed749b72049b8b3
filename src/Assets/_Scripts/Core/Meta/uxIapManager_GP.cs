#if UNITY_ANDROID && !UNITY_EDITOR

using System.Collections.Generic;
using UnityEngine;
using NiceJson;

namespace uxLib.InAppPurchases
{
    class uxIapManager_GP : uxIapManager
    {
        class Request
        {
            public int RequestId;
            public bool Reset;
            public uxIapProduct[] Products;
            public IapEventHandler callback;
        }

        public const int IAP_OK = 0;
        public const int IAP_USER_CANCELED = 1;
        public const int IAP_BILLING_UNAVAILABLE = 3;
        public const int IAP_ITEM_UNAVAILABLE = 4;
        public const int IAP_DEVELOPER_ERROR = 5;
        public const int IAP_ERROR = 6;
        public const int IAP_ITEM_ALREADY_OWNED = 7;
        public const int IAP_ITEM_NOT_OWNED = 8;
        public const int IAP_UNKNOWN_EXCEPTION = -1000;
        public const int IAP_REMOTE_EXCEPTION = -1001;
        public const int IAP_INVALID_OPERATION_EXCEPTION = -1002;
        public const int IAP_OBJECT_DISPOSED_EXCEPTION = -1003;
        public const int IAP_BAD_RESPONSE_EXCEPTION = -1004;
        public const int IAP_NOT_SUPPORTED_EXCEPTION = -1005;
        public const int IAP_BUSY = -1100;
        public const int IAP_VERIFICATION_FAILED = -1101;

        const string JSON_KEY_REQUEST_ID = "requestId";
        const string JSON_KEY_RESULT_CODE = "resultCode";
        const string JSON_KEY_RESULT_MESSAGE = "resultMessage";
        const string JSON_KEY_DATA = "data";
        const string JSON_KEY_PRODUCT_ID = "productId";
        const string JSON_KEY_PRICE = "price";

        bool _canMakePayment;

        Dictionary<int, Request> _requests = new Dictionary<int, Request>();

        protected override void CreateNativeInstance()
        {
            using (var ajc = new AndroidJavaClass("com.uxlib.iap.googleplay.IapHelper"))
            {
                _bridge.Ptr = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        IapResultCodes GetResultCode(int nativeCode)
        {
            switch (nativeCode)
            {
                case IAP_OK:
                    return IapResultCodes.Ok;
                case IAP_BUSY:
                    return IapResultCodes.Failed;
                case IAP_ITEM_NOT_OWNED:
                    return IapResultCodes.Failed;
                case IAP_USER_CANCELED:
                    return IapResultCodes.Cancelled;
                case IAP_VERIFICATION_FAILED:
                    return IapResultCodes.VerificationFailed;
                case IAP_BILLING_UNAVAILABLE:
                    return IapResultCodes.ServiceUnavailabe;
                case IAP_ITEM_UNAVAILABLE:
                    return IapResultCodes.ItemUnavailable;
                case IAP_ITEM_ALREADY_OWNED:
                    return IapResultCodes.ItemAlreadyOwned;
                case IAP_NOT_SUPPORTED_EXCEPTION:
                    return IapResultCodes.NotSupported;
                case IAP_INVALID_OPERATION_EXCEPTION:
                    return IapResultCodes.InvalidOperationException;
                default:
                    return IapResultCodes.UnknownException;
            }
        }

        IapEventArgs CreateEventArgs(JsonNode json)
        {
            var code = GetResultCode(json.GetInt(JSON_KEY_RESULT_CODE, -1));
            var message = json.GetString(JSON_KEY_RESULT_MESSAGE, null);
            return new IapEventArgs(code, message);
        }

        bool ParseResponse(string msg, out JsonNode json, out Request req)
        {
            req = null;
            json = null;
            req = null;
            if (string.IsNullOrEmpty(msg))
                return false;

            json = JsonNode.ParseJsonString(msg);

            int reqId = json.GetInt(JSON_KEY_REQUEST_ID, -1);

            if (reqId >= 0 && _requests.TryGetValue(reqId, out req))
            {
                _requests.Remove(reqId);
                if (req.callback != null)
                {
                    return true;
                }
            }
            return false;
        }

        Request AddRequest(int reqId, IapEventHandler callback)
        {
            var req = new Request();
            req.RequestId = reqId;
            req.callback = callback;
            _requests.Add(req.RequestId, req);
            return req;
        }

        protected override void StartSdkImpl()
        {
            _bridge.Ptr.Call("start");
        }

        protected override void AddVerifierImpl(uxIapVerifier verifier)
        {

        }

        protected override bool CanMakePaymentImpl { get { return _canMakePayment; } }

        protected override void RequestProductsDataImpl(uxIapProduct[] products, string[] productIds, bool reset, IapEventHandler callback)
        {
            int reqCode = _bridge.Ptr.Call<int>("requestProductsDetails", new object[] { productIds });

            var req = AddRequest(reqCode, callback);
            req.Products = products;
            req.Reset = reset;
        }

        protected override void PurchaseProductImpl(uxIapProduct product, IapEventHandler callback)
        {
            int reqCode = -1;

            switch (product.ProductType)
            {
                case uxIapProductType.Consumable:
                    reqCode = _bridge.Ptr.Call<int>("purchaseConsumable", product.Id, null);
                    break;
                case uxIapProductType.NotConsumable:
                    reqCode = _bridge.Ptr.Call<int>("purchaseNonConsumable", product.Id, null);
                    break;
                default:
                    if (callback != null)
                        callback(this, new IapEventArgs(IapResultCodes.BadRequestException, "Product type " + product.ProductType + " is not supported"));
                    return;
            }

            var req = AddRequest(reqCode, callback);
            req.Products = new uxIapProduct[] { product };
        }

        protected override void RestorePurchasesImpl(IapEventHandler callback)
        {
            int reqCode = _bridge.Ptr.Call<int>("requestPurchasedItems");

            var req = AddRequest(reqCode, callback);
        }

        #region Callbacks

        void OnStarted(string msg)
        {
            int responseCode = -1;
            int.TryParse(msg, out responseCode);
            _canMakePayment = responseCode == IAP_OK;
        }

        void OnProductsDetailsResponse(string msg)
        {
            JsonNode json;
            Request req;
            if (!ParseResponse(msg, out json, out req))
                return;

            var args = CreateEventArgs(json);
            args.Products = req.Products;

            if (req.Reset)
            {
                for (int k = 0; k < req.Products.Length; k++)
                    req.Products[k].Reset();
            }

            if (args.IsSucceeded)
            {
                var array = json.GetArray(JSON_KEY_DATA);
                if (array != null)
                {
                    for (int k = 0; k < array.Count; k++)
                    {
                        json = array[k];
                        var productId = (string)json[JSON_KEY_PRODUCT_ID];
                        var product = args.FindProduct(productId);
                        if (product == null)
                            continue;

                        product.FormattedPrice = (string)json[JSON_KEY_PRICE];
                        product.State = uxIapProductState.Updated;
                    }
                }
            }

            req.callback(this, args);
        }

        void OnPurchasingResponse(string msg)
        {
            JsonNode json;
            Request req;
            if (!ParseResponse(msg, out json, out req))
                return;

            var args = CreateEventArgs(json);

            args.Products = req.Products;
            req.callback(this, args);
        }

        void OnPurchasedItemsResponse(string msg)
        {
            JsonNode json;
            Request req;
            if (!ParseResponse(msg, out json, out req))
                return;

            var args = CreateEventArgs(json);

            if (args.IsSucceeded)
            {
                var array = json.GetArray(JSON_KEY_DATA);
                if (array != null)
                {
                    List<uxIapProduct> list = new List<uxIapProduct>(array.Count);
                    for (int k = 0; k < array.Count; k++)
                    {
                        list.Add(new uxIapProduct((string)array[k], uxIapProductType.NotConsumable));
                    }
                    args.Products = list.ToArray();
                }
            }

            req.callback(this, args);
        }
        #endregion
    }
}
#endif
