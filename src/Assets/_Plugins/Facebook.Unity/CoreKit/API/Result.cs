namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// An abstract result containing either the results of an API call or any errors that occur.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error erturned from the Facebook SDK.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the key value pairs returned from the Facebook SDK.  Use this to process the full result of the API call.
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw result returned from the Facebook SDK.  Prefer to use ResultDictionary over RawResult.
        /// </summary>
        /// <value>The raw result.</value>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:Facebook.Unity.IResult"/> is cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled { get; }
    }
}
