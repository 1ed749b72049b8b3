/*
 * Settings with a single public Enabled flag, false unless set.
 */
namespace uxLib.GameCenter
{
    public class uxGameCenterSettings
    {
        public bool Enabled;
    }
}
