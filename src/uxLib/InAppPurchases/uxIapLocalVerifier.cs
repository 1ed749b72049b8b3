/*
 * A verifier with no native side: creating and destroying it does nothing.
 */
namespace uxLib.InAppPurchases
{
    public class uxIapLocalVerifier : uxIapVerifier
    {
        protected internal override void CreateNativeInstance()
        {
        }

        protected internal override void DestroyNativeInstance()
        {
        }
    }
}
