/*
 * Answers every store request with a NotSupported result: purchase, product-data and restore calls
 * pass their products to ReturnResult, which calls back from a coroutine after a random delay.
 * Native setup, start and verifier hooks do nothing, while payments are reported as possible.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace uxLib.InAppPurchases
{
    class uxIapManager_NA : uxIapManager
    {
        protected override void CreateNativeInstance()
        {
        }

        protected override void DestroyNativeInstance()
        {
        }

        protected override void StartSdkImpl()
        {
        }

        protected override bool CanMakePaymentImpl
        {
            get { return true; }
        }


        protected override void AddVerifierImpl(uxIapVerifier verifier)
        {
        }

        protected override void PurchaseProductImpl(uxIapProduct product, IapEventHandler callback)
        {
            ReturnResult(callback, product);
        }

        protected override void RequestProductsDataImpl(uxIapProduct[] products, string[] productIds, bool reset, IapEventHandler callback)
        {
            ReturnResult(callback, products);
        }

        protected override void RestorePurchasesImpl(IapEventHandler callback)
        {
            // A null argument reaches the params array as a null reference, so Products is null.
            ReturnResult(callback, null);
        }

        void ReturnResult(IapEventHandler callback, params uxIapProduct[] products)
        {
            var args = new IapEventArgs(IapResultCodes.NotSupported);
            args.Products = products;

            // Random.Range on floats gives a 1 to 5 second delay, so the callback never runs
            // before this call returns.
            StartCoroutine(ReturnResultRoutine(Random.Range(1f, 5f), callback, args));
        }

        IEnumerator ReturnResultRoutine(float delay, IapEventHandler callback, IapEventArgs args)
        {
            yield return new WaitForSeconds(delay);
            callback(this, args);
        }
    }
}
