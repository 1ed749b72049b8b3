namespace Facebook.Unity
{
    /// <summary>
    /// Share sheet result.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post identifier for the share.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId { get; }
    }
}
