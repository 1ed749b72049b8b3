/*
 * A settings holder with one public Enabled flag, false by default.
 */
namespace uxLib.Facebook
{
    public class uxFacebookSettings
    {
        public bool Enabled;
    }
}
