/*
 * Outcomes of purchase operations. Ok is the first value and so the default, and IsSucceeded
 * counts only Ok as success.
 */
namespace uxLib.InAppPurchases
{
    public enum IapResultCodes
    {
        Ok,
        Failed,
        Cancelled,
        CannotMakePayment,
        VerificationFailed,
        ServiceUnavailabe,
        ItemUnavailable,
        ItemAlreadyOwned,
        NotSupported,
        InvalidOperationException,
        BadRequestException,
        UnknownException
    }
}
