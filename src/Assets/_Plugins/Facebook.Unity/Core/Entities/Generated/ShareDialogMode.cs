namespace Facebook.Unity
{
    // WARNING: Auto-generating this file causes the ShareDialogMode Enum Values to shift
    //          resulting in values not matching Android SDK.  Manually edit this file as necessary.

    /// <summary>
    /// Share dialog mode.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// The default mode.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Share using the native app (Facebook app must be installed)
        /// </summary>
        NATIVE,

        /// <summary>
        /// Use the device's web dialog through a browser.
        /// </summary>
        WEB,

        /// <summary>
        /// Use the feed dialog
        /// </summary>
        FEED
    }
}
