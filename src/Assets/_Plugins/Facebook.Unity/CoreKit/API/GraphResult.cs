namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Result for a graph API call.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the result list if the API call returns an array.  This may be an empty list if the result does not contain an array.
        /// </summary>
        /// <value>The result list.</value>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets the texture if the result is for a picture request.
        /// </summary>
        /// <value>The texture.</value>
        Texture2D Texture { get; }
    }
}
