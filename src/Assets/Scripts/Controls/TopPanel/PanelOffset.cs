/*
 * Empty spacer control: Size reports only its Height, and setting Size keeps just the y value,
 * truncated to an int.
 */
using Alpha;

public class PanelOffset : KGUI {

    public int Height;

    public PanelOffset() {}

    public override UnityEngine.Vector3 Size {
        get {
            return new UnityEngine.Vector3(0f, Height, 0f);
        }
        set {
            Height = (int) value.y;
        }
    }
}
