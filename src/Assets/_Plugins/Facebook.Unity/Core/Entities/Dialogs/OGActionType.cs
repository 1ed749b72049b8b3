namespace Facebook.Unity
{
    /// <summary>
    /// Open Graph Action Types.
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Send.
        /// </summary>
        SEND,

        /// <summary>
        /// Ask for.
        /// </summary>
        ASKFOR,

        /// <summary>
        /// Turn.
        /// </summary>
        TURN
    }
}
