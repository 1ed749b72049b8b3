namespace Core.Extensions
{
    /// <summary>
    /// The root of a data tree, saved and loaded as a whole by Storage.
    /// </summary>
    public class DataTree : DataTreeNode, ISerializable
    {
    }
}
