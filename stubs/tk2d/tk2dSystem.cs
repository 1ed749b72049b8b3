// Stands in for 2D Toolkit's tk2dSystem: the name of the current asset platform.
public class tk2dSystem
{
    public static string CurrentPlatform { get; set; }
}
