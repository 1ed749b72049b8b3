namespace Facebook.Unity
{
    /// <summary>
    /// An access token refresh result.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the new access token
        /// </summary>
        /// <value>New access token.</value>
        AccessToken AccessToken { get; }
    }
}
