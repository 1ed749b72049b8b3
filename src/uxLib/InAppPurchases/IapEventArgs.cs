/*
 * The result of a purchase operation, handed to IapEventHandler listeners: a result code, an
 * optional message and, when assigned, the products involved.
 */
using System;

namespace uxLib.InAppPurchases
{
    public delegate void IapEventHandler(object sender, IapEventArgs args);

    public class IapEventArgs : EventArgs
    {
        public readonly IapResultCodes ResultCode;
        public readonly string Message;
        public uxIapProduct[] Products;

        public IapEventArgs(IapResultCodes resultCode, string message = null)
        {
            ResultCode = resultCode;
            Message = message;
        }

        public bool IsSucceeded
        {
            get { return ResultCode == IapResultCodes.Ok; }
        }

        /// <summary>
        /// Linear search by Id that returns the first match or null. Products must be assigned
        /// before the call, since the loop reads its Length.
        /// </summary>
        public uxIapProduct FindProduct(string productId)
        {
            for (int k = 0; k < Products.Length; k++)
            {
                if (Products[k].Id == productId)
                    return Products[k];
            }
            return null;
        }
    }
}
