namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// An applink result.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the Applink url.
        /// </summary>
        /// <value>The url.</value>
        string Url { get; }

        /// <summary>
        /// Gets the url passed via intent to Applink.
        /// </summary>
        /// <value>The target url</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the referer url of the Applink.
        /// </summary>
        /// <value>The ref url.</value>
        string Ref { get; }

        /// <summary>
        /// Gets the Applink extras.
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }
}
