/*
 * Holds one in-app product. Its Id and type are fixed when it is built, while price text, numeric
 * price and state stay writable.
 */
namespace uxLib.InAppPurchases
{
    public class uxIapProduct
    {
        public readonly string Id;
        public readonly uxIapProductType ProductType;
        public string FormattedPrice;
        public float Price;
        public uxIapProductState State;

        public uxIapProduct(string id, uxIapProductType productType)
        {
            Id = id;
            ProductType = productType;
        }


        /// <summary>
        /// Clears the price fields and returns State to OutOfDate; Id and type stay as they are.
        /// </summary>
        public void Reset()
        {
            FormattedPrice = null;
            Price = 0;
            State = uxIapProductState.OutOfDate;
        }

        public override string ToString()
        {
            // Placeholder {3} is ProductType, so the type appears right after the Id.
            return string.Format("uxIapProduct: Id = {0} ({3}), FormattedPrice = {1}, Price = {2}",
                Id, FormattedPrice, Price, ProductType);
        }
    }
}
