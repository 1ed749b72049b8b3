/*
 * Builds the content of the money hint cloud: a localized explanation line above the player's fee,
 * shown in red with a "$" suffix. Load creates both labels, then places each one using the other's
 * measured size, so the pair sits above and below the origin with a 6-unit gap on each side. Size
 * gives the cloud the combined bounds, and the SortingOrder override copies the order to both
 * labels.
 */
using Alpha;
using UnityEngine;
using uxLib;

public class MoneyHint : KGUI {

    private KText _text;
    private KText _fee;

    public MoneyHint() {}

    public override int SortingOrder {
        get {
            return base.SortingOrder;
        }
        set {
            base.SortingOrder = value;
            // The null checks allow SortingOrder to be set before Load has created the labels.
            if(_text != null) {
                _text.SortingOrder = value;
            }
            if(_fee != null) {
                _fee.SortingOrder = value;
            }
        }
    }

    public override void Load() {

        _text = new GameObject("Text").AddComponent<KText>();
        _text.transform.parent = transform;
        _text.SortingOrder = SortingOrder;
        _text.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        _text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _text.FontSize = 30;
        _text.FontPath = "Fonts/MyriadPro";
        _text.MaxWidth = Help.ScreenSize.x * 0.9f;
        _text.Color = Color.white;
        _text.Text = LangLibrary.GetText("Game.MoneyHint");
        _text.Load();

        _fee = new GameObject("Fee").AddComponent<KText>();
        _fee.transform.parent = transform;
        _fee.SortingOrder = SortingOrder;
        _fee.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        _fee.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        _fee.FontSize = 30;
        _fee.FontPath = "Fonts/MyriadPro";
        _fee.Color = Palette.Red;
        _fee.Text = Help.FormatMoney(Alpha.Player.RealPlayer.Fee) + "$";
        _fee.Load();
        // Positions are set after both Load calls because Size is read from the loaded labels. For
        // example, text height 40 and fee height 30 put the fee at y = -26 and the text at y = 21.
        _fee.transform.localPosition = new Vector3((_text.Size.x - _fee.Size.x) * -0.5f, _text.Size.y * -0.5f - 6, 0f);

        _text.transform.localPosition = new Vector3(_text.Size.x * -0.5f, _fee.Size.y * 0.5f + 6, 0f);

        base.Load();
    }

    public override Vector3 Size {
        get {
            Vector3 txtSize = _text.Size;
            Vector3 feeSize = _fee.Size;

            // Width is the wider label and height is the sum of both; the 12 units of gaps are not
            // included.
            return new Vector3(Mathf.Max(txtSize.x, feeSize.x), txtSize.y + feeSize.y, 0f);
        }
    }
}
