/*
 * Enumerates three view kinds, in order: Screen, World and Local.
 */
namespace Alpha
{
    public enum ViewType
    {
        Screen,
        World,
        Local
    }
}
