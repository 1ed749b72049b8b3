/*
 * The kind of an in-app product: consumable, not consumable, or undefined.
 */
namespace uxLib.InAppPurchases
{
    public enum uxIapProductType
    {
        Undefined,
        Consumable,
        NotConsumable
    }
}
