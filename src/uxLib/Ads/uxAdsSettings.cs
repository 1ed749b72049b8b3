/*
 * Settings for each ad network; only the Appodeal one holds a field, Enabled, which
 * uxAppodeal.StartSdk checks.
 */
namespace uxLib.Ads
{
    public class uxAppodealSettings
    {
        public bool Enabled;
    }

    public class uxAdColonySettings
    {
    }

    public class uxAppLovinSettings
    {
    }

    public class uxChartboostSettings
    {
    }

    public class uxUnityAdsSettings
    {
    }

    public class uxVungleSettings
    {
    }
}
