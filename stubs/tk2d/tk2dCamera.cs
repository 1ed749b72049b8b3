// Stands in for 2D Toolkit's tk2dCamera: the native resolution the game lays out in and the screen extents it gives.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionWidth = 1080;
    public int nativeResolutionHeight = 1920;

    public Rect ScreenExtents
    {
        get { return new Rect(0, 0, nativeResolutionWidth, nativeResolutionHeight); }
    }
}
