/*
 * Public in-app purchase API that checks call order and input, then forwards work to abstract Impl
 * members a platform subclass supplies. StartSdk must run first: it reads
 * uxAssembly.Instance.InAppPurchases and starts the native side only when enabled, but marks the
 * manager started either way. Verifiers may be added only before start. Purchases, restores and
 * product-data requests are allowed only after start. Product requests turn product objects into
 * id arrays, or ids into products, so the Impl always receives both forms.
 */
using UnityEngine;

namespace uxLib.InAppPurchases
{
    public abstract class uxIapManager : uxUnityBridgeBehaviourSingleton<uxIapManager>
    {
        private const string bridgeName = "uxIapManager";

        /// <summary>
        /// Resolves the instance through GetInstance with the concrete uxIapManager_GP type and
        /// bridgeName, so callers never name the subclass.
        /// </summary>
        public static uxIapManager Instance
        {
            get { return GetInstance<uxIapManager_GP>(bridgeName); }
        }

        /// <summary>
        /// Set to true once by StartSdk; nothing in this class sets it back to false.
        /// </summary>
        private bool _started;

        public bool IsStarted
        {
            get { return _started; }
        }

        /// <summary>
        /// Returns true when _started equals value. Otherwise it throws InvalidOperationException,
        /// or returns false when throwError is false. For example, calling CheckStarted(true)
        /// before StartSdk throws the "before SDK has been started" message.
        /// </summary>
        protected bool CheckStarted(bool value, bool throwError = true)
        {
            if (value == _started) return true;
            if (throwError)
                throw new System.InvalidOperationException(_started ?
                    "It is not permitted to call this method after SDK has been started" :
                    "It is not permitted to call this method before SDK has been started");
            return false;
        }

        protected abstract void StartSdkImpl();

        public uxIapManager StartSdk()
        {
            // Repeat calls return at once without reading settings or starting the SDK again.
            if (_started) return this;

            var settings = uxAssembly.Instance.InAppPurchases;

            // Missing or disabled settings skip StartSdkImpl, yet _started is still set below.
            // Later guarded calls then pass their checks and reach the Impl members.
            if (settings == null || !settings.Enabled)
            {
                Debug.Log("uxIapManager is disabled");
            }
            else
            {
                StartSdkImpl();
            }
            _started = true;
            return this;
        }

        protected abstract bool CanMakePaymentImpl { get; }

        /// <summary>
        /// Returns false instead of throwing before start. The &amp;&amp; also keeps
        /// CanMakePaymentImpl from being read in that state.
        /// </summary>
        public bool CanMakePayment { get { return CheckStarted(true, false) && CanMakePaymentImpl; } }

        protected abstract void AddVerifierImpl(uxIapVerifier verifier);

        public void AddVerifier(uxIapVerifier verifier)
        {
            // The start check runs before the null test, so after start even a null verifier
            // throws. Before start, a null verifier is silently ignored.
            CheckStarted(false);
            if (verifier == null) return;
            AddVerifierImpl(verifier);
        }

        protected abstract void PurchaseProductImpl(uxIapProduct product, IapEventHandler callback);
        protected abstract void RestorePurchasesImpl(IapEventHandler callback);

        public void RestorePurchases(IapEventHandler callback)
        {
            CheckStarted(true);
            RestorePurchasesImpl(callback);
        }

        public void PurchaseProduct(uxIapProduct product, IapEventHandler callback)
        {
            CheckStarted(true);

            // Checks run in this order: started, product, callback, type. Products built by
            // GetProductsArray carry Undefined type, so they can't be bought here; use
            // PurchaseConsumable or PurchaseNotConsumable instead.
            if (product == null) throw new System.NullReferenceException("uxIapManager.PurchaseProduct: product cannot be null");
            if (callback == null) throw new System.NullReferenceException("uxIapManager.PurchaseProduct: callback cannot be null");
            if (product.ProductType == uxIapProductType.Undefined) throw new System.InvalidOperationException("uxIapManager.PurchaseProduct: product type is not specified");

            // When payments are unavailable, the result goes to the callback at once with
            // CannotMakePayment instead of being thrown.
            if (!CanMakePaymentImpl)
            {
                callback(this, new IapEventArgs(IapResultCodes.CannotMakePayment));
                return;
            }

            PurchaseProductImpl(product, callback);
        }

        public void PurchaseConsumable(string productId, IapEventHandler callback)
        {
            PurchaseProduct(new uxIapProduct(productId, uxIapProductType.Consumable), callback);
        }

        public void PurchaseNotConsumable(string productId, IapEventHandler callback)
        {
            PurchaseProduct(new uxIapProduct(productId, uxIapProductType.NotConsumable), callback);
        }

        protected abstract void RequestProductsDataImpl(uxIapProduct[] products, string[] productIds, bool reset, IapEventHandler callback);

        /// <summary>
        /// Marks every given product OutOfDate while collecting ids. GetProductIdsArray runs with
        /// its default reset of false, so prices stay in the objects and reset reaches only the
        /// Impl.
        /// </summary>
        public void RequestProductsData(uxIapProduct[] products, bool reset, IapEventHandler callback)
        {
            CheckStarted(true);

            string[] productIds = GetProductIdsArray(products);

            RequestProductsDataImpl(products, productIds, reset, callback);
        }

        /// <summary>
        /// Same as above with reset passed as true.
        /// </summary>
        public void RequestProductsData(uxIapProduct[] products, IapEventHandler callback)
        {
            RequestProductsData(products, true, callback);
        }

        /// <summary>
        /// Builds new Undefined-type products from the ids, so the Impl gets fresh objects rather
        /// than ones the caller holds.
        /// </summary>
        public void RequestProductsData(string[] productIds, bool reset, IapEventHandler callback)
        {
            CheckStarted(true);

            uxIapProduct[] products = GetProductsArray(productIds);

            RequestProductsDataImpl(products, productIds, reset, callback);
        }

        /// <summary>
        /// Repeats the start check and conversion itself instead of delegating, and passes reset as
        /// true.
        /// </summary>
        public void RequestProductsData(string[] productIds, IapEventHandler callback)
        {
            CheckStarted(true);

            uxIapProduct[] products = GetProductsArray(productIds);

            RequestProductsDataImpl(products, productIds, true, callback);
        }

        /// <summary>
        /// A null array or a null element throws NullReferenceException. For products with ids "a"
        /// and "b", it returns ["a","b"] and leaves both OutOfDate; with reset true, each also has
        /// FormattedPrice nulled and Price set to 0.
        /// </summary>
        protected static string[] GetProductIdsArray(uxIapProduct[] products, bool reset = false)
        {
            string[] productIds = new string[products.Length];
            for (int n = 0; n < products.Length; n++)
            {
                productIds[n] = products[n].Id;
                products[n].State = uxIapProductState.OutOfDate;

                if (reset)
                    products[n].Reset();
            }
            return productIds;
        }

        /// <summary>
        /// params lets a caller pass single ids; every product created here has Undefined type.
        /// </summary>
        protected static uxIapProduct[] GetProductsArray(params string[] productIds)
        {
            var products = new uxIapProduct[productIds.Length];
            for (int k = 0; k < productIds.Length; k++)
                products[k] = new uxIapProduct(productIds[k], uxIapProductType.Undefined);
            return products;
        }
    }
}
