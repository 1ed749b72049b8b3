namespace Facebook.Unity
{
    /// <summary>
    /// The Error Kind of the response
    /// </summary>
    public enum FBErrorKind
    {
        /// <summary>
        /// Error is None
        /// </summary>
        None,
        /// <summary>
        /// Unknown error 
        /// </summary>
        Fatal,
        /// <summary>
        /// Authentication Error
        /// </summary>
        Authentication,
        /// <summary>
        /// Error occured due to expired access token
        /// </summary>
        AccessTokenExpiration
    }
}
