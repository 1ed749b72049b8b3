/*
 * Settings with one public Enabled flag, off by default.
 */
namespace uxLib.InAppPurchases
{
    public class uxInAppPurchasesSettings
    {
        public bool Enabled;
    }
}
