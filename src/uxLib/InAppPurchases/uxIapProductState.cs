/*
 * Two product states: OutOfDate, which is the default value, and Updated.
 */
namespace uxLib.InAppPurchases
{
    public enum uxIapProductState
    {
        OutOfDate,
        Updated
    }
}
