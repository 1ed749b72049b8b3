/*
 * A verifier whose native create and destroy hooks both do nothing.
 */
namespace uxLib.InAppPurchases
{
    public class uxIapStoreVerifier : uxIapVerifier
    {
        protected internal override void CreateNativeInstance()
        {
        }

        protected internal override void DestroyNativeInstance()
        {
        }
    }
}
