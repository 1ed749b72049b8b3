using UnityEngine;

/// <summary>
/// Water running down the screen, an effect of the camera: Intens is how strongly it distorts the picture
/// (0 dry, negative wet). Enabled while it rains.
/// </summary>
public class ScreenWater : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and it can be set from the inspector or by other scripts.
    /// </summary>
    public float Intens;
}
