namespace Facebook.Unity
{
    /// <summary>
    /// Result of the create group dialog.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group id of the newly created group.
        /// </summary>
        /// <value>The group id.</value>
        string GroupId { get; }
    }
}
