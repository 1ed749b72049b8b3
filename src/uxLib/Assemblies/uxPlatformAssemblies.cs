/*
 * Empty abstract bases, one per platform: uxGooglePlayAssembly and uxAmazonAssembly derive from
 * uxAndroidAssembly, the others directly from uxAssemblyBase.
 */
namespace uxLib.Assemblies
{
    public abstract class uxIosAssembly : uxAssemblyBase
    {
    }

    public abstract class uxAndroidAssembly : uxAssemblyBase
    {
    }

    public abstract class uxGooglePlayAssembly : uxAndroidAssembly
    {
    }

    public abstract class uxAmazonAssembly : uxAndroidAssembly
    {
    }

    public abstract class uxUwpAssembly : uxAssemblyBase
    {
    }
}
