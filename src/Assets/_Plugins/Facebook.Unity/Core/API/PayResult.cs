namespace Facebook.Unity
{
    /// <summary>
    /// The result of a pay request.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The error code (https://developers.facebook.com/docs/android/graph/payments-ref/error-codes).</value>
        long ErrorCode { get; }
    }
}
