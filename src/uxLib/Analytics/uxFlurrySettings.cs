/*
 * uxFlurry.StartSdk starts Flurry only when Enabled is true.
 */
namespace uxLib.Analytics
{
    public class uxFlurrySettings
    {
        public bool Enabled;
    }
}
