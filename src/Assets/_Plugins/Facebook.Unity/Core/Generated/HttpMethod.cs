namespace Facebook.Unity
{
    /// <summary>
    /// Http method.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Indicates a GET request.
        /// </summary>
        GET,

        /// <summary>
        /// Indicates a POST request.
        /// </summary>
        POST,

        /// <summary>
        /// Indicates a DELETE request.
        /// </summary>
        DELETE,
    }
}
