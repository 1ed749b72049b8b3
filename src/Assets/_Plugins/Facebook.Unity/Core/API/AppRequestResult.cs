namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// The result of an App Request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the App Request id.
        /// </summary>
        /// <value>The app request id.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the users the request was sent to.
        /// </summary>
        /// <value>The to.</value>
        IEnumerable<string> To { get; }
    }
}
