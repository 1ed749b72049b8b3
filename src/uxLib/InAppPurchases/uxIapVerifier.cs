namespace uxLib.InAppPurchases
{
    /// <summary>
    /// Checks purchases; a manager that verifies creates and destroys its native side.
    /// </summary>
    public abstract class uxIapVerifier
    {
        protected internal abstract void CreateNativeInstance();

        protected internal abstract void DestroyNativeInstance();
    }
}
