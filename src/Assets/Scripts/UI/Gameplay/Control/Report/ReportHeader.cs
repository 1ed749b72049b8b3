/*
 * Builds the teal strip under the report title, with the player's money on the left and the fee on
 * the right. Load creates the background first so the icon and counters can be parented to it, and
 * places each counter relative to the screen centre. It builds the background last, sizing it from
 * the fee counter's height. Size returns that background's size, so ReportControl reads it only
 * after calling Load.
 */
using UnityEngine;

public class ReportHeader : KGUI
{
    #region Constants

    /// <summary>
    /// These are the outer left/right margin, the top/bottom padding around the fee counter, and
    /// the gap between the money icon and its counter.
    /// </summary>
    private int LR_MARGIN = 25;
    private int TB_MARGIN = 20;
    private int ICON_MARGIN = 10;

    #endregion

    #region Variables

    private RectMesh _titleBack;
    private TitledCounter _money;
    private TitledCounter _fee;
    private KSprite _moneyIcon;

    #endregion

    #region Methods

    public override void Load()
    {
        _titleBack = new GameObject("TitleBack").AddComponent<RectMesh>();
        _titleBack.transform.parent = transform;
        _titleBack.transform.localPosition = new Vector3(0, 0, 0);

        _moneyIcon = new GameObject("Icon").AddComponent<KSprite>();
        _moneyIcon.transform.parent = _titleBack.transform;
        _moneyIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
        _moneyIcon.SpritePath = "MoneyIcon";
        _moneyIcon.Load();

        _money = new GameObject("Money").AddComponent<TitledCounter>();
        _money.transform.parent = _titleBack.transform;
        _money.TextColor = Color.white;
        _money.TitleText = LangLibrary.GetText("Report.Money");
        _money.Load();
        // Measured from the strip centre. With ScreenCenter.x 320 and a 40-wide icon, x = 25 + 40
        // + 10 - 320 = -245.
        _money.transform.localPosition = new Vector3(LR_MARGIN + _moneyIcon.Size.x + ICON_MARGIN - Help.ScreenCenter.x, 0, -0.1f);
        _money.gameObject.AddComponent<MoneyUpdater>();

        // The icon sits half its width plus 5 units left of the money counter, lowered by the
        // counter's title height.
        _moneyIcon.transform.localPosition = new Vector3(_money.transform.localPosition.x - _moneyIcon.Size.x * 0.5f - 5, -_money.GetTitleHeight(), -0.1f);

        _fee = new GameObject("Fee").AddComponent<TitledCounter>();
        _fee.transform.parent = _titleBack.transform;
        _fee.TextColor = Color.black;
        _fee.TitleText = LangLibrary.GetText("Report.Fee");
        _fee.Number = Alpha.Player.RealPlayer.Fee;
        _fee.Load();
        _fee.gameObject.AddComponent<FeeUpdater>();
        // Placed at ScreenCenter.x - 25 - its width from the centre, mirroring the money counter
        // on the right side.
        _fee.transform.localPosition = new Vector3(Help.ScreenCenter.x - LR_MARGIN - _fee.Size.x, 0, -0.1f);

        // Spans the full screen width; its height is the fee counter's height plus 20 above and 20
        // below.
        _titleBack.Build(new Vector3(Help.TargetScreenSize.x, _fee.Size.y + TB_MARGIN * 2), Palette.Teal);

        _isLoaded = true;
    }

    public void AnimateIn(float delay)
    {
        Animations.HorizontalFlipIn(this, 0, null);
    }

    public void AnimateOut(float delay)
    {
        Animations.HorizontalFlipOut(this, 0, null);
    }

    public override Vector3 Size
    {
        get
        {
            return _titleBack.Size;
        }
    }

    #endregion
}
