/*
 * Runs an in-app purchase behind a waiting splash, held in one static field, and hands the result
 * to an optional callback.
 */
using Alpha;
using uxLib;
using uxLib.GUI;
using uxLib.InAppPurchases;

public static class InAppHelper
{
    public static bool ShowErrorMessage = true;
    private static WaitingSplash _waitingSplash;
    public static void PurchaseProduct(uxIapProduct product, IapEventHandler callback)
    {
        SceneController.Instance.TouchEnabled = false;
        // Cheat mode skips the store and reports Ok at once.
        if (uxAssembly.Instance.CheatMode)
        {
            if (callback != null)
                callback(uxIapManager.Instance,
                    new IapEventArgs(IapResultCodes.Ok));
            return;
        }
        ApplyWaitMode(true);
        uxIapManager.Instance.PurchaseProduct(product,
                (sender, args) =>
                {
                    // On failure with messages enabled, the callback waits for the alert on the
                    // splash; otherwise the splash closes before the callback.
                    if (!args.IsSucceeded && ShowErrorMessage && _waitingSplash != null)
                    {
                        _waitingSplash.Alert(LangLibrary.GetText("IAP.TransactionCanceled"), () => { if (callback != null)callback(sender, args); });
                    } else 
                    {
                        ApplyWaitMode(false);
                        if (callback != null)
                            callback(sender, args);
                    }
                });
    }

    private static void ApplyWaitMode(bool enabled)
    {
        // The null checks keep at most one splash open.
        if (enabled && _waitingSplash == null)
        {
            _waitingSplash = WaitingSplash.Show();
        }
        else if (!enabled && _waitingSplash != null)
        {
            _waitingSplash.Close();
            _waitingSplash = null;
        }
    }
}
