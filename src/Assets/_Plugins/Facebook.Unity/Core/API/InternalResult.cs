namespace Facebook.Unity
{
    /// <summary>
    /// Represents the result of a Unity to Facebook call.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback identifier.
        /// </summary>
        /// <value>The callback identifier.</value>
        string CallbackId { get; }
    }
}
