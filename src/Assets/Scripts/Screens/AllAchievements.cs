/*
 * This file builds the achievements screen in code: a red background, a title, a scrolling column
 * of achievement views, gradient fades at the top and bottom, a back button and an arrow. Items
 * are stacked top-down, and two of them set the scroll bounds. The arrow flips when scrolling
 * settles past a threshold. The on-screen button and the back handler both go through GoBack,
 * which returns to the main menu with a rightward slide.
 */
using Alpha;
using FenraNia;
using uxLib.GameCenter;
using UnityEngine;

public class AllAchievements : UnityObject, IBackCatcher
{
    const int OFFSET = 25;
    const int TOP_MARGIN = 30;
    const int FADE_HEIGHT = 180;

    RectMesh _back;
    KText _title;
    UIScroll _list;

    tk2dSlicedSprite _topFade;

    KSprite _arrow;
    KSimpleButton _backButton;

    bool _flipArrow;

    public void Start()
    {
        transform.position = Help.ScreenCenter;

        _back = gameObject.AddComponent<RectMesh>();
        _back.Build(Help.TargetScreenSize, Palette.MainMenuRed);

        _title = new GameObject("Title").AddComponent<KText>();
        _title.transform.parent = transform;
        _title.Color = Color.black;
        _title.Text = LangLibrary.GetText("Game.AchTitle");
        _title.FontPath = "Fonts/Rodchenko";
        _title.FontSize = 80;
        _title.Load();
        // The title's top edge sits TOP_MARGIN below the screen top.
        _title.NativePosition(0.5f, Help.TargetScreenMax.y - TOP_MARGIN - _title.Size.y * 0.5f, -2);


        _list = new GameObject("Scroll").AddComponent<UIScroll>();
        _list.transform.parent = transform;
        _list.transform.localPosition = new Vector3(0, 0, -0.1f);
        _list.colliderSize = Help.ScreenSize * 0.8f;
        _list.OnEndedDecelerateAction += (UIScroll sender) =>
        {
            // The arrow flips only when the offset has crossed contentSizeTop - 700. _flipArrow
            // records which side it currently matches, so repeated stops on the same side do not
            // flip it again.
            if ((!_flipArrow && sender.contentOffset.y >= sender.contentSizeTop - 700) ||
               (_flipArrow && sender.contentOffset.y < sender.contentSizeTop - 700))
            {
                Animations.VerticalFlip(_arrow);
                _flipArrow = !_flipArrow;
            }
        };
        // The object sits at the screen center, so this is a local y. With a screen height of 1000
        // and a title 80 tall, the cursor starts at 330.
        float topPoint = Help.TargetScreenSize.y * 0.5f - 90 - _title.Size.y;
        float posX = Help.TargetScreenSize.x * -0.24f;
        var content = new GameObject("Content");

        var achievements = uxGameCenter.Instance.Achievements;

        for (int i = 0; i < achievements.Count; i++)
        {
            Achievement achievement = achievements[i] as Achievement;

            var uiItem = new GameObject(achievement.Name).AddComponent<AchievementView>();

            uiItem.Load(achievement);
            uiItem.transform.parent = content.transform;
            // Each item is centered half its height plus half OFFSET below the cursor, and the
            // cursor then drops by height + OFFSET. From 330, an item 100 tall is centered at
            // 267.5 and the cursor moves to 205.
            uiItem.transform.localPosition = new Vector3(posX, topPoint + uiItem.Size.y * -0.5f + OFFSET * -0.5f, 0);
            topPoint -= (uiItem.Size.y + OFFSET);

            // The lower scroll bound comes from the second item's world position.
            if (i == 1)
            {
                _list.contentSizeBottom = uiItem.transform.position.y + uiItem.Size.y;
            }
            if (i == achievements.Count - 1)
            {
                // The upper scroll bound is the last item's negated world y plus its height.
                _list.contentSizeTop = -uiItem.transform.position.y + uiItem.Size.y;
            }
        }

        // Content is attached only after the list is loaded. It is then placed at the scroll
        // object's origin, so the item positions above stay relative to it.
        _list.LoadIfNeed();
        content.transform.parent = _list.ScrollableObject.transform;
        content.transform.localPosition = new Vector3(0, 0, 0);

        _topFade = new GameObject("Fade").AddComponent<tk2dSlicedSprite>();
        _topFade.transform.parent = transform;
        _topFade.SetSprite(Resources.Load<tk2dSpriteCollectionData>("Atlases/Achievements/Achievements"), "Gradient");
        _topFade.color = Palette.MainMenuRed;
        _topFade.dimensions = new Vector2(Help.TargetScreenSize.x, FADE_HEIGHT);
        _topFade.SetBorder(0, 0, 0, 0.9f);

        // The clone is made before FlipY is set, so only the top fade is flipped. Both fades sit
        // at z -1.5, in front of the list at -0.1.
        var bottomFade = GameObject.Instantiate(_topFade.gameObject);
        bottomFade.transform.parent = transform;
        bottomFade.transform.position = new Vector3(Help.TargetScreenZero.x, Help.TargetScreenZero.y, -1.5f);


        _topFade.FlipY = true;
        _topFade.transform.position = new Vector3(Help.TargetScreenZero.x, Help.TargetScreenMax.y, -1.5f);

        _backButton = new GameObject("BackButton").AddComponent<KSimpleButton>();
        _backButton.gameObject.transform.parent = transform;
        _backButton.FontPath = "Fonts/Rodchenko";
        _backButton.FontSize = 29;
        _backButton.Text = LangLibrary.GetText("Message.Back");
        _backButton.Size = KSimpleButton.DEFAULT_SIZE;
        _backButton.NormalColor = Color.black;
        _backButton.TextColor = Color.white;
        _backButton.Load();
        // The button is centered 20 units in from the bottom-left corner of the screen.
        _backButton.NativePosition(_backButton.Size.x * 0.5f + 20, _backButton.Size.y * 0.5f + 20 + Help.TargetScreenZero.y, -2);
        _backButton.OnPressed += (object sender, System.EventArgs e) =>
        {
            GoBack();
        };

        _arrow = new GameObject("Arrow").AddComponent<KSprite>();
        _arrow.transform.parent = transform;
        // The arrow mirrors the back button horizontally and sits at the same height.
        _arrow.transform.position = new Vector3(Help.TargetScreenMax.x - _backButton.transform.position.x, _backButton.transform.position.y, -2);
        _arrow.CollectionPath = "Atlases/Achievements/Achievements";
        _arrow.SpritePath = "Arrow";

        // Registers for back presses. GoBack removes the registration.
        BackButtonHelper.Instance.Add(this);
    }


    void GoBack()
    {
        // Unregistering first keeps a later back press from starting a second switch.
        BackButtonHelper.Instance.Free(this);
        SceneTranslatorManager.Instance.SwitchScene("MainMenu", new LinearSceneTranslator(LinearSceneTranslator.Type.Right));
    }

    /// <summary>
    /// Each read returns a new delegate that calls GoBack.
    /// </summary>
    public System.Action OnBackButtonPressed { get { return () => { GoBack(); }; } }
}
