/*
 * Internal platform codes with fixed values, from Unknown zero to WebPlayer.
 */
namespace Facebook.Unity
{
    internal enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android = 1,
        IOS = 2,
        WebGL = 3,
        WebPlayer = 4,
    }
}
