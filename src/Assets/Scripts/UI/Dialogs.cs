/*
 * Builds the game's popup dialogs. Each public method creates the body content, usually a KText
 * wrapped at 80% of screen width, and passes it to PopupDialog.Show. It then restyles the Yes/No
 * buttons, attaches sprites, labels, particles or animations under the button or title icon, and
 * returns the dialog. The two purchase dialogs share UpdatePrice, which fetches the store price
 * asynchronously; the cost text "N/A" marks a missing price, and the Yes handler checks for it
 * before buying. On a successful purchase the dialog grants the goods and closes itself. Several
 * dialogs send timed analytics events, and some clear one-shot tutorial flags on RealPlayer and
 * queue TutorialControl steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alpha;
using static Alpha.Player;
using UnityEngine;
using uxLib;
using uxLib.Analytics;
using uxLib.InAppPurchases;
using uxLib.Social;

/// <summary>
/// Help functions all kinds of MessageBoxes.
/// </summary>
public static class Dialogs
{

    #region fields

    /// <summary>
    /// Dialog to close on 'back'-button.
    /// </summary>
    static DialogHandler current;

    /// <summary>
    /// Stack of dialogs.
    /// </summary>
    static DialogHandler next;

    /// <summary>
    /// Stack of dialogs.
    /// </summary>
    static DialogHandler last;

    /// <summary>
    /// Help variable to pass callback through function.
    /// </summary>
    static ActionCallbackDelegate delegat;

    /// <summary>
    /// Local x offset of the decoration sprite on the Yes button in both consul dialogs.
    /// BuyConsulDialog also uses it for the button label and, plus half the label width, for the
    /// waiting indicator.
    /// </summary>
    public const float BRAIN_POSITION = -100f;
    /// <summary>
    /// Spacing in world units between a button's main label and the extra label or icon placed
    /// beside it. In BuyConsulDialog, a 30-unit-high label puts the cost text at y = -15 - 20 =
    /// -35.
    /// </summary>
    public const float COST_LABLES_OFFSET = 20f;
    #endregion

    /// <summary>
    /// Shows logout dialog.
    /// </summary>
    /// <param name="icon">Faction icon.</param>
    /// <param name="callBack">Yes/No response callback.</param>
    public static PopupDialog LogoutDialog(string icon, DialogHandler callBack)
    {
        // The body text must be loaded before PopupDialog.Show so that its measured size is
        // available to the dialog.
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        // The icon name is used twice: it is formatted into the localized text and passed to Show
        // as the title icon.
        text.Text = string.Format(LangLibrary.GetText("Logout.Text"), icon);
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // Ask mode with a black header. The 0 after the Palette.Red argument is the value the
        // price dialogs fill with their cost.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Ask, text, string.Empty, icon, Color.black, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.Red, 0, callBack);
        dialog.YesButton.NormalColor = Palette.ConsulBlue;
        // The blue Yes button, which has the hint click sound, gets the text under "Logout.No",
        // while the No button below gets "Logout.Yes". Any change to the texts must keep the
        // callback's handling of IsPositive consistent with them.
        dialog.YesButton.Text = LangLibrary.GetText("Logout.No");
        dialog.YesButton.ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/use_hint");
        // Load is called again after the color, text and sound change, so the button is rebuilt
        // with them.
        dialog.YesButton.Load();
        dialog.NoButton.Text = LangLibrary.GetText("Logout.Yes");
        // The back key takes the Yes action, the same result as pressing the blue button.
        dialog.DefaultBackAction = Dialog.BackAction.Yes;
        return dialog;
    }

    /// <summary>
    /// Show dialog to user that he wants use advisor to see the current situation.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog UseConsulDialog(DialogHandler callBack)
    {
        // Combining adds the analytics handler after the caller's handler, so the caller's handler
        // runs first. If callBack is null, the combined delegate is just this lambda, and the
        // event still ends.
        callBack += (DialogArgs e) =>
                        {
                            // A positive answer ends the timed event with Decision=Use, anything
                            // else with Decision=Cancel. Both use the same event name as the
                            // BeginTimedEvent call further down.
                            if (e.IsPositive)
                            {
                                uxFlurry.Instance.EndTimedEvent("Gameplay_OpenAdvisor", "Decision", "Use");
                            }
                            else
                            {
                                uxFlurry.Instance.EndTimedEvent("Gameplay_OpenAdvisor", "Decision", "Cancel");
                            }
                        };

        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Consul.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // The combined callBack from above is the one handed to the dialog, so the analytics
        // handler fires together with the caller's handler.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Ask, text, LangLibrary.GetText("Game.Consul"), "ConsulTitleIcon", Color.black, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.Red, 0, callBack);
        dialog.YesButton.NormalColor = Palette.ConsulBlue;
        dialog.YesButton.Text = LangLibrary.GetText("Message.Yes");
        dialog.YesButton.ClickSfx = SoundManager.Instance.GetClip("Audio/SFX/use_hint");
        dialog.YesButton.Load();
        // During the consul tutorial, unless the question tutorial is active, the No button is
        // disabled so the player can only accept.
        if (RealPlayer.IsConsulTutorial && !RealPlayer.IsQuestionTutorial)
        {
            dialog.NoButton.State = KButton.KButtonState.Disabled;
        }

        // The timed event starts after Show with Decision=Interrupted. The callback from the start
        // of the method later ends it with Use or Cancel.
        uxFlurry.Instance.BeginTimedEvent("Gameplay_OpenAdvisor", "Decision", "Interrupted");

        // The sprite is parented to the Yes button so it moves with the button. Its local y is
        // half the button height down (a button 80 high gives y = -40), and z = -0.1 draws it in
        // front.
        KSprite brain = new GameObject("Brain").AddComponent<KSprite>();
        brain.CollectionPath = "Atlases/Gameplay/Gameplay";
        brain.gameObject.layer = 8;
        brain.SortingOrder = 1;
        brain.SpritePath = "UseConsulButton";
        brain.transform.parent = dialog.YesButton.transform;
        brain.transform.localPosition = new Vector3(BRAIN_POSITION, dialog.YesButton.Size.y * -0.5f, -0.1f);
        brain.Load();

        return dialog;
    }

    /// <summary>
    /// Fills the cost label for a store product in one of three ways. In cheat mode the button is
    /// enabled at once and shows "Free". If the store can take payments, the button is disabled, a
    /// waiting indicator is placed at wiPos and a product-data request is sent. Otherwise the label
    /// shows "N/A". Purchase handlers treat "N/A" as "no price known" and call this method again
    /// instead of buying.
    /// </summary>
    static void UpdatePrice(uxIapProduct product, KSimpleButton button, KText cost, Vector3 wiPos)
    {
        // Cleared first, so while a request is pending the label is empty rather than "N/A". A
        // press during that time is blocked only by the disabled state.
        cost.Text = string.Empty;
        if (uxAssembly.Instance.CheatMode)
        {
            button.State = KButton.KButtonState.Normal;
            cost.Text = "Free";
        }
        else if (uxIapManager.Instance.CanMakePayment)
        {
            button.State = KButton.KButtonState.Disabled;
            // The indicator is a child of the button on layer 8, drawn at sortingOrder 1 like the
            // other button decorations. The request callback destroys it.
            UIWaitingIndicator wi = new GameObject("Waiting").AddComponent<UIWaitingIndicator>();
            wi.transform.parent = button.transform;
            wi.transform.localPosition = wiPos;
            wi.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            wi.LayerId = 8;
            wi.SortingOrder = 1;
            // The callback captures wi, cost and button. It may run after this method has
            // returned.
            uxIapManager.Instance.RequestProductsData(new uxIapProduct[] { product }, delegate(object sener, IapEventArgs args)
                {
                    UnityEngine.Object.Destroy(wi.gameObject);
                    // Only a successful reply with exactly one product counts. A reply with zero
                    // or two products, or a product whose FormattedPrice is null or empty, leaves
                    // "N/A".
                    if (args.IsSucceeded && args.Products.Length == 1)
                    {
                        cost.Text = string.IsNullOrEmpty(args.Products[0].FormattedPrice) ? "N/A" : args.Products[0].FormattedPrice;
                    }
                    else
                    {
                        cost.Text = "N/A";
                    }
                    // The button is re-enabled in every outcome, so the player can press again
                    // and, on "N/A", trigger a retry.
                    button.State = KButton.KButtonState.Normal;
                });
        }
        else
        {
            button.State = KButton.KButtonState.Normal;
            cost.Text = "N/A";
        }
    }

    /// <summary>
    /// Show dialog to user to buy 10 advises from consul.
    /// </summary>
    public static PopupDialog BuyConsulDialog()
    {
        // The Buy dialog for ten advisor hints. The Yes button shows the count, a brain sprite and
        // the store price under the label. Pressing it buys the product and closes the dialog only
        // on success.
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Consul.Buy");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();

        // The event starts as Result=Interrupted. The No path ends it with Cancelled, and the
        // purchase callback ends it with the store's result code.
        uxFlurry.Instance.BeginTimedEvent("IAP_BuyAdvisor", "Result", "Interrupted");
        // No caller callback is taken. The lambda only reports a negative answer as a cancelled
        // purchase.
        PopupDialog msg = PopupDialog.Show(PopupDialog.MessageMode.Buy, text, LangLibrary.GetText("Game.Consul"), "ConsulTitleIcon", Palette.GoldBright, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.Red, 0, e =>
        {
            if (!e.IsPositive)
            {
                uxFlurry.Instance.EndTimedEvent("IAP_BuyAdvisor", "Result", IapResultCodes.Cancelled.ToString());
            }
        });

        msg.YesButton.NormalColor = Palette.ConsulBlue;
        // GetNumeral selects one of the three localized noun forms for the count 10. The same 10
        // is added to RealPlayer.Consul after a successful purchase, so the two values must stay
        // equal.
        msg.YesButton.Text = string.Format("{0} {1}", 10, LangLibrary.GetNumeral(10, "Consul.OneAdvice", "Consul.FewAdvices", "Consul.ManyAdvices"));
        msg.YesButton.Load();

        KSprite brain = new GameObject("Brain").AddComponent<KSprite>();
        brain.CollectionPath = "Atlases/Gameplay/Gameplay";
        brain.gameObject.layer = 8;
        brain.SortingOrder = 1;
        brain.SpritePath = "BuyConsulButton";
        brain.transform.parent = msg.YesButton.transform;
        brain.transform.localPosition = new Vector3(BRAIN_POSITION, msg.YesButton.Size.y * -0.5f, -0.1f);
        brain.Load();

        KText cost = new GameObject("Cost").AddComponent<KText>();
        cost.transform.parent = msg.YesButton.transform;
        cost.gameObject.layer = 8;
        cost.SortingOrder = 1;
        cost.Color = Color.black;
        cost.FontPath = "Fonts/Rodchenko";
        cost.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        cost.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        cost.FontSize = 29;
        cost.Text = string.Empty;
        // The cost text sits left-aligned at x = -92, below the vertical center of the button
        // label. With a 30-unit-high label it lands at y = -15 - 20 = -35.
        cost.transform.localPosition = new Vector3(-92f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET, -0.2f);
        cost.Load();
        // after the cost, becaus of cost.Size is used
        msg.YesButton.Label.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        msg.YesButton.Label.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        // The label moves above the cost by half the cost height plus the offset. A cost 28 high
        // puts the label at y = 14 + 20 = 34, at the same x as the brain sprite.
        msg.YesButton.Label.transform.localPosition = new Vector3(BRAIN_POSITION, cost.Size.y * 0.5f + COST_LABLES_OFFSET, -0.1f);

        // The indicator sits just past the label's center and 5 units below the cost line. A label
        // 120 wide gives x = -100 + 60 = -40.
        UpdatePrice(uxAssembly.Instance.IAP_Advisor, msg.YesButton, cost, new Vector3(BRAIN_POSITION + msg.YesButton.Label.Size.x * 0.5f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET - 5f, -0.1f));

        // With the standard Yes handler disabled, pressing Yes no longer closes the dialog. Only
        // the OnPressed handler below decides what happens.
        msg.DisableStdYesHandler();
        msg.YesButton.OnPressed += delegate(object sender, EventArgs e)
                {
                    // Compared as literal text with the string UpdatePrice writes. "Free" in cheat
                    // mode goes straight on to the purchase.
                    if (cost.Text == "N/A")
                    {
                        //  ignore "N/A" because of no info about the product is avaiable.
                        UpdatePrice(uxAssembly.Instance.IAP_Advisor, msg.YesButton, cost, new Vector3(BRAIN_POSITION + msg.YesButton.Label.Size.x * 0.5f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET - 5f, -0.1f));
                        // Returning without purchasing means a press after a failed price lookup
                        // only retries the lookup.
                        return;
                    }
                    InAppHelper.PurchaseProduct(uxAssembly.Instance.IAP_Advisor, delegate(object sndr, IapEventArgs args)
                    {
                        // The timed event is ended with the store's result code whether or not the
                        // purchase succeeded.
                        uxFlurry.Instance.EndTimedEvent("IAP_BuyAdvisor", "Result", args.ResultCode.ToString());

                        if (args.IsSucceeded)
                        {
                            // The advisor count is raised by 10 and the dialog is closed as
                            // positive only on success. After a failure the dialog stays open for
                            // another attempt.
                            RealPlayer.Consul += 10;
                            msg.InvokeClosing(true);
                        }
                    });
                };

        return msg;
    }


    /// <summary>
    /// Show dialog to user to buy 1000000 money.
    /// </summary>
    public static PopupDialog BuyMoneyDialog(DialogHandler callBack)
    {
        // Like the consul dialog, a negative answer ends the money purchase event as Cancelled.
        // The caller's callBack keeps running first.
        callBack += (e) =>
            {
                if (!e.IsPositive)
                {
                    uxFlurry.Instance.EndTimedEvent("IAP_BuyMoney", "Result", IapResultCodes.Cancelled.ToString());
                }
            };

        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("IapMoney.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();

        // The event starts as Result=Interrupted. It is ended as Cancelled by the No path, or by
        // the purchase callback with the store's result code.
        uxFlurry.Instance.BeginTimedEvent("IAP_BuyMoney", "Result", "Interrupted");
        PopupDialog msg = PopupDialog.Show(PopupDialog.MessageMode.Buy, text, LangLibrary.GetText("IapMoney.Title"), "NoMoneyTitleIcon", Palette.GoldBright, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.Red, 0, callBack);

        msg.YesButton.NormalColor = Palette.GoldBright;
        msg.YesButton.TextColor = Color.black;
        // The button text is the same amount, 1000000, that a successful purchase adds to the
        // session money. The two must stay equal.
        msg.YesButton.Text = Help.FormatMoney(1000000);
        msg.YesButton.Load();

        KSprite moneyIcon = new GameObject("MoneyIcon").AddComponent<KSprite>();
        moneyIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
        moneyIcon.gameObject.layer = 8;
        moneyIcon.SortingOrder = 1;
        moneyIcon.SpritePath = "MoneyIcon";
        moneyIcon.Color = Palette.Red;
        // The icon is only parented here. Its position is set further down, once the label's final
        // position is known.
        moneyIcon.transform.parent = msg.YesButton.transform;

        KText cost = new GameObject("Cost").AddComponent<KText>();
        cost.transform.parent = msg.YesButton.transform;
        cost.gameObject.layer = 8;
        cost.SortingOrder = 1;
        cost.Color = Color.black;
        cost.FontPath = "Fonts/Rodchenko";
        cost.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        cost.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        cost.FontSize = 29;
        cost.Text = string.Empty;
        // The cost is centered horizontally, half a label height plus the offset below the label
        // center. A label 30 high gives y = -35.
        cost.transform.localPosition = new Vector3(0f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET, -0.1f);
        cost.Load();

        msg.NoButton.Text = LangLibrary.GetText("Message.End");

        // after the cost, becaus of cost.Size is used
        msg.YesButton.Label.transform.localPosition = new Vector3(COST_LABLES_OFFSET, cost.Size.y * 0.5f + COST_LABLES_OFFSET, -0.1f);
        // The icon sits at the label's left half-width, 5 units above the label's y. The label's x
        // shift of +20 leaves room for it.
        moneyIcon.transform.localPosition = new Vector3(msg.YesButton.Label.Size.x * -0.5f, msg.YesButton.Label.transform.localPosition.y + 5, -0.1f); 

        // The waiting indicator goes 5 units below the cost line, at the button's center.
        UpdatePrice(uxAssembly.Instance.IAP_Money, msg.YesButton, cost, new Vector3(0f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET - 5f, -0.1f));

        msg.DisableStdYesHandler();
        msg.YesButton.OnPressed += delegate(object sender, EventArgs e)
                {
                    // Same retry rule as in BuyConsulDialog: while the price is "N/A", a press
                    // re-requests the price instead of buying.
                    if (cost.Text == "N/A")
                    {
                        //  ignore "N/A" because of no info about the product is avaiable.
                        UpdatePrice(uxAssembly.Instance.IAP_Money, msg.YesButton, cost, new Vector3(0f, -msg.YesButton.Label.Size.y * 0.5f - COST_LABLES_OFFSET - 5f, -0.1f));
                        return;
                    }
                    InAppHelper.PurchaseProduct(uxAssembly.Instance.IAP_Money, delegate(object sndr, IapEventArgs args)
                    {
                        uxFlurry.Instance.EndTimedEvent("IAP_BuyMoney", "Result", args.ResultCode.ToString());
                        
                        if (args.IsSucceeded)
                        {
                            SoundManager.Instance.PlaySfx("Audio/SFX/ui_money_increase");
                            // Money goes to GameSession.Current rather than RealPlayer, so a
                            // current session must exist when the purchase completes.
                            GameSession.Current.Money += 1000000;
                            msg.InvokeClosing(true);
                        }
                    });
                };

        return msg;
    }


    /// <summary>
    /// Show dialog to user with question to share achievement in Facebook.
    /// </summary>
    /// <param name="achievement">Achievement to view.</param>
    public static PopupDialog ShareAchievementDialog(Achievement achievement)
    {
        // The achievement view, rather than a text, is the dialog body. It is loaded before Show
        // so that its size is known.
        AchievementView av = new GameObject("AchievementView").AddComponent<AchievementView>();
        av.Load(achievement, true);

        // No callback is given; the Share button's handler added below is the only extra behavior.
        // The last argument is the sound passed to Show.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Share, av, LangLibrary.GetText("Game.NewAch"), "AchievementTitleIcon", Palette.GoldBright, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.Red, 0, null, "Audio/SFX/achievement");

        dialog.ShareButton.OnPressed += (object sender, EventArgs args) =>
        {
            // The share text is the localized template filled with the localized caption, followed
            // on a new line by the application URL.
            string text = string.Format(LangLibrary.GetText("Share.Achievement"), LangLibrary.GetText(achievement.Caption));
            text += "\n" + uxAssembly.Instance.GetApplicationHttpUrl(null);
            // The image is looked up by achievement name under Resources/ImgCache. Resources.Load
            // returns null when no such asset exists.
            Texture2D image = Resources.Load<Texture2D>("ImgCache/" + achievement.Name);

            ShareUtil.Instance.Share(text, image);
        };

        return dialog;
    }

    /// <summary>
    /// Show dialog to buy security.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog BuySecurityDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Security.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // The 500000 passed to Show and the amount shown on the Yes button below must match.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Ask, text, LangLibrary.GetText("Security.Title"), "SecurityTitleIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Left, Palette.SecurityYellow, 500000, callBack);
        dialog.YesButton.NormalColor = Palette.Red;
        dialog.YesButton.TextColor = Color.white;
        dialog.YesButton.Text = Help.FormatMoney(500000);
        dialog.YesButton.Load();

        KSprite moneyIcon = new GameObject("MoneyIcon").AddComponent<KSprite>();
        moneyIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
        moneyIcon.gameObject.layer = 8;
        moneyIcon.SortingOrder = 1;
        moneyIcon.SpritePath = "MoneyIcon";
        moneyIcon.Color = Color.white;
        moneyIcon.transform.parent = dialog.YesButton.transform;

        KText yesText = new GameObject("Yes").AddComponent<KText>();
        yesText.transform.parent = dialog.YesButton.transform;
        yesText.gameObject.layer = 8;
        yesText.SortingOrder = 1;
        yesText.Color = Color.white;
        yesText.FontPath = "Fonts/Rodchenko";
        yesText.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
        yesText.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        yesText.FontSize = 29;
        yesText.Text = LangLibrary.GetText("Message.Yes");
        // The "Yes" text is placed left of the label and icon. With label width 100 and icon width
        // 40, its x is -(140 / 2) - 20 = -90. Only sizes already measured are used, because
        // yesText itself is not loaded yet.
        yesText.transform.localPosition = new Vector3((dialog.YesButton.Label.Size.x + moneyIcon.Size.x) * -0.5f - COST_LABLES_OFFSET, 0f, -0.1f);
        yesText.Load();

        // This runs after yesText.Load, because yesText.Size is used. With icon 40 and Yes text 60
        // wide, the label moves to (100 / 2) + 20 = 70.
        dialog.YesButton.Label.transform.localPosition = new Vector3((moneyIcon.Size.x + yesText.Size.x) * 0.5f + COST_LABLES_OFFSET, 0f, -0.1f);
        // The icon goes between the two texts. With Yes text 60 and label 100 wide, its x is (60 -
        // 100 + 20) / 2 = -10, and its y is 5 units above the label's.
        moneyIcon.transform.localPosition = new Vector3((yesText.Size.x - dialog.YesButton.Label.Size.x + COST_LABLES_OFFSET) * 0.5f, dialog.YesButton.Label.transform.localPosition.y + 5, -0.1f);

        return dialog;
    }

    /// <summary>
    /// Show message about passion.
    /// </summary>
    /// <param name="faction"></param>
    /// <param name="callBack"></param>
    /// <param name="who">Identifier who is the passionate.</param>
    public static PopupDialog PopularPassionDialog(Faction faction, DialogHandler callBack, int who = -1)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        // who defaults to -1 and is passed on unchanged to choose the passion text. This call is
        // made even when faction is null.
        text.Text = LangLibrary.GetPassionText(faction, who);
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Ask, text, LangLibrary.GetText("Passion.Title"), "PassionIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Center, Palette.Love, 0, callBack, "Audio/SFX/crowd_demonstration");
        dialog.YesButton.NormalColor = Palette.Gold;
        dialog.YesButton.TextColor = Color.black;
        dialog.YesButton.Text = LangLibrary.GetText("Passion.Accept");
        dialog.YesButton.FontPath = "Fonts/Rodchenko";
        dialog.YesButton.FontSize = 29;
        dialog.YesButton.Load();

        dialog.NoButton.Text = LangLibrary.GetText("Passion.Decline");
        // The wider No button fits the decline text.
        dialog.NoButton.Size = new Vector3(280f, 75f, 0f);
        // The back key gives the same result as accepting.
        dialog.DefaultBackAction = Dialog.BackAction.Yes;
        // Without a faction the icon is left out and the Yes label keeps its default position.
        if (faction != null)
        {
            KSprite factionIcon = new GameObject("FactionIcon").AddComponent<KSprite>();
            factionIcon.CollectionPath = "Atlases/SmallIcons/SmallIcons";
            factionIcon.gameObject.layer = 8;
            factionIcon.SortingOrder = 1;
            factionIcon.SpritePath = faction.KeyName;
            factionIcon.Color = Color.black;
            factionIcon.transform.parent = dialog.YesButton.transform;

            // The label shifts right by half the icon width plus 20, and the icon is placed left
            // of the label's half-width by another 20, so the two sit side by side.
            dialog.YesButton.Label.transform.localPosition = new Vector3(factionIcon.Size.x * 0.5f + COST_LABLES_OFFSET, 0f, -0.1f);
            factionIcon.transform.localPosition = new Vector3(dialog.YesButton.Label.Size.x * -0.5f - COST_LABLES_OFFSET, 0f, -0.1f);
        }

        #region particles

        // create hearts
        ParticleSystem heartsParticleL = (UnityEngine.Object.Instantiate(Resources.Load("Particles/PassionHeart")) as GameObject).GetComponent<ParticleSystem>();
        // The four emitters are children of the dialog and placed relative to the title icon:
        // hearts at ±180 on x with z 0.01, pluses at ±180 with z 0.02. The left heart and the
        // right plus start 0.2 s later, so the two sides alternate.
        heartsParticleL.transform.parent = dialog.transform;
        heartsParticleL.transform.localPosition = dialog.TitleIcon.transform.localPosition + new Vector3(-180f, 0f, 0.01f);
        heartsParticleL.startDelay += 0.2f;

        ParticleSystem heartsParticleR = (UnityEngine.Object.Instantiate(Resources.Load("Particles/PassionHeart")) as GameObject).GetComponent<ParticleSystem>();
        heartsParticleR.transform.parent = dialog.transform;
        heartsParticleR.transform.localPosition = dialog.TitleIcon.transform.localPosition + new Vector3(180f, 0f, 0.01f);

        // create +
        ParticleSystem plusesParticleL = (UnityEngine.Object.Instantiate(Resources.Load("Particles/PassionPlus")) as GameObject).GetComponent<ParticleSystem>();
        plusesParticleL.transform.parent = dialog.transform;
        plusesParticleL.transform.localPosition = dialog.TitleIcon.transform.localPosition + new Vector3(-180f, 0f, 0.02f);

        ParticleSystem plusesParticleR = (UnityEngine.Object.Instantiate(Resources.Load("Particles/PassionPlus")) as GameObject).GetComponent<ParticleSystem>();
        plusesParticleR.transform.parent = dialog.transform;
        plusesParticleR.transform.localPosition = dialog.TitleIcon.transform.localPosition + new Vector3(180f, 0f, 0.02f);
        plusesParticleR.startDelay += 0.2f;

        // All four emitters are stopped when the dialog closes.
        dialog.OnCloseHandler += delegate(DialogArgs res) 
            {

                heartsParticleL.Stop();
                heartsParticleR.Stop();
                plusesParticleL.Stop();
                plusesParticleR.Stop();
            };


        #endregion


        // The flag is cleared before the steps are queued, so this tutorial is shown only the
        // first time a passion dialog appears.
        if (RealPlayer.PassionTutorial)
        {
            RealPlayer.PassionTutorial = false;
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Passion"), LangLibrary.GetTutorial("dictator_tutorial_22"));
            TutorialControl.Instance.Layer = 8;
        }

        return dialog;
    }

    /// <summary>
    /// Show message about start of war.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog StartWarDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("War.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // OkOnly mode, so only the Yes button, relabeled "War.Fight", is restyled.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.OkOnly, text, LangLibrary.GetText("War.Title"), "WarTitleIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Center, Palette.Red, 0, callBack, "Audio/SFX/event_war_start");
        dialog.YesButton.NormalColor = Palette.Gold;
        dialog.YesButton.TextColor = Color.black;
        dialog.YesButton.Text = LangLibrary.GetText("War.Fight");
        dialog.YesButton.FontPath = "Fonts/Rodchenko";
        dialog.YesButton.FontSize = 29;
        dialog.YesButton.Load();

        // Seven bombs around the title icon. Each is smaller and starts 0.1 s later than the one
        // before, from scale 1 at delay 0 to scale 0.2 at delay 0.6. The last three pass a lower
        // transparency value: 0.3, 0.2 and 0.2.
        CreateBomb(dialog.TitleIcon.transform, new Vector3(-10f, -32f, -0.1f), 1f, 1f, 0f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(130f, -13f, -0.1f), 0.5f, 1f, 0.1f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(-52f, 52f, -0.1f), 0.4f, 1f, 0.2f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(122f, 116f, -0.1f), 0.3f, 1f, 0.3f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(-29f, 143f, -0.1f), 0.3f, 0.3f, 0.4f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(208f, 114f, -0.1f), 0.2f, 0.2f, 0.5f);
        CreateBomb(dialog.TitleIcon.transform, new Vector3(65f, 159f, -0.1f), 0.2f, 0.2f, 0.6f);


        // One-shot tutorial: the flag is cleared first, so the step is queued only for the first
        // war.
        if (RealPlayer.WarTutorial)
        {
            RealPlayer.WarTutorial = false;
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.War"), LangLibrary.GetTutorial("dictator_tutorial_23"));
            TutorialControl.Instance.Layer = 8;
        }
        return dialog;
    }

    /// <summary>
    /// Creates one bomb sprite under the given parent at the given local position and uniform
    /// scale, then starts its animation. The animation is given the transparency and a start time
    /// of 0.8 s plus delay, which is 0.8 to 1.4 s for the values StartWarDialog passes.
    /// </summary>
    static void CreateBomb(Transform parent, Vector3 position, float scale, float transparent, float delay)
    {
        KSprite bomb = new GameObject("bomb").AddComponent<KSprite>();
        bomb.transform.parent = parent;
        bomb.transform.localPosition = position;
        bomb.transform.localScale = new Vector3(scale, scale, scale);
        bomb.gameObject.layer = 8;
        bomb.SortingOrder = 1;
        bomb.CollectionPath = "Atlases/Gameplay/Gameplay";
        bomb.SpritePath = "Bomb";
        bomb.Load();
        Animations.Bomb(bomb, transparent, 0.8f + delay);
    }

    /// <summary>
    /// Show message about defeat in war.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog WarDefeatDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("War.DefeatText");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // AutoClose mode with no button changes; all the content is the text, title, icon and
        // sound.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.AutoClose, text, LangLibrary.GetText("War.DefeatTitle"), "WarDefeatIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Center, Color.red, 0, callBack, "Audio/SFX/event_war_lost");
        
        return dialog;
    }

    /// <summary>
    /// Show message about victory in war.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog WarVictoryDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("War.VictoryText");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // The -70 and the Palette.Red header color differ from the defaults used by most dialogs
        // here.
        PopupDialog msg = PopupDialog.Show(PopupDialog.MessageMode.AutoClose, text, LangLibrary.GetText("War.VictoryTitle"), "WarVictoryIcon", Color.white, Palette.Red, -70, PopupDialog.HeaderStyle.Center, Palette.FreeYellow, 0, callBack, "Audio/SFX/event_war_won");
        
        //shadow
        KSprite shadow = new GameObject("Shadow").AddComponent<KSprite>();
        // The shadow and both cracks are children of the title icon, so they follow it and are
        // removed with it.
        shadow.transform.parent = msg.TitleIcon.transform;
        shadow.transform.localPosition = new Vector3(0f, -110f, -.1f);
        shadow.gameObject.layer = 8;
        shadow.SortingOrder = 1;
        shadow.CollectionPath = "Atlases/Gameplay/Gameplay";
        shadow.SpritePath = "WarVictoryShadow";
        shadow.Load();

        //crackL
        KSprite crackL = new GameObject("CrackL").AddComponent<KSprite>();
        crackL.transform.parent = msg.TitleIcon.transform;
        // Both cracks share a position. Their starting angles are 353.29° (about -6.7°) for the
        // left and 7.66° for the right.
        crackL.transform.localPosition = new Vector3(-7, -80, -1f);
        crackL.transform.Rotate(0, 0, 353.2933f);
        crackL.gameObject.layer = 8;
        crackL.SortingOrder = 1;
        crackL.CollectionPath = "Atlases/Gameplay/Gameplay";
        crackL.SpritePath = "WarVictoryCrackL";
        crackL.Load();

        //crackR
        KSprite crackR = new GameObject("CrackR").AddComponent<KSprite>();
        crackR.transform.parent = msg.TitleIcon.transform;
        crackR.transform.localPosition = new Vector3(-7, -80, -1f);
        crackR.transform.Rotate(0, 0, 7.658786f);
        crackR.gameObject.layer = 8;
        crackR.SortingOrder = 1;
        crackR.CollectionPath = "Atlases/Gameplay/Gameplay";
        crackR.SpritePath = "WarVictoryCrackR";
        crackR.Load();  

        //starts animation
        crackR.RunAction(new ActionSequence(
            new ActionFiniteTime[]
        {
            new ActionDelay(1),
            new ActionEaseExponentialOut(new ActionRotateBy(new Vector3(0, 0, -5), 0.5f))
        }));

        // The left crack's sequence also carries the sound and the confetti. The sound plays at
        // the 1 s mark as both cracks start to turn, and the confetti spawns when the turn ends,
        // 1.5 s after the start.
        crackL.RunAction(new ActionSequence(
            new ActionFiniteTime[]
        { 
            new ActionDelay(1),
            new ActionCallFunc(arg =>
                {
                    SoundManager.Instance.PlaySfx("Audio/SFX/ui_shield_destroyed");
                }),
            new ActionEaseExponentialOut(new ActionRotateBy(new Vector3(0, 0, 5), 0.5f)),
            new ActionCallFunc(arg =>
                {
                    //end animation and sfx
                    //confetti
                    ParticleSystem confettiYellow = (UnityEngine.Object.Instantiate(Resources.Load("Particles/ConfettiYellow")) as GameObject).GetComponent<ParticleSystem>();
                    // Confetti is placed in world space, not under the dialog. It is centered on
                    // screen, 50 units above the top of the target screen, and stretched on x to
                    // the screen width.
                    confettiYellow.transform.position = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y + 50f, -1f);
                    confettiYellow.transform.localScale = new Vector3(Help.ScreenSize.x, 1f, 1f);

                    ParticleSystem confettiBlue = (UnityEngine.Object.Instantiate(Resources.Load("Particles/ConfettiBlue")) as GameObject).GetComponent<ParticleSystem>();
                    confettiBlue.transform.position = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y + 50f, -1f);
                    confettiBlue.transform.localScale = new Vector3(Help.ScreenSize.x, 1f, 1f);

                    ParticleSystem confettiPink = (UnityEngine.Object.Instantiate(Resources.Load("Particles/ConfettiPink")) as GameObject).GetComponent<ParticleSystem>();
                    confettiPink.transform.position = new Vector3(Help.ScreenCenter.x, Help.TargetScreenMax.y + 50f, -1f);
                    confettiPink.transform.localScale = new Vector3(Help.ScreenSize.x, 1f, 1f);

                    // This handler is added only once the confetti exists, 1.5 s into the
                    // animation. It moves any confetti still alive to layer 0. The null checks use
                    // Unity's destroyed-object comparison, so objects destroyed earlier are
                    // skipped.
                    msg.DestroyAction += () =>
                    {
                        if (confettiYellow != null)
                        {
                            confettiYellow.gameObject.layer = 0;
                        }
                        if (confettiBlue != null)
                        {
                            confettiBlue.gameObject.layer = 0;
                        }
                        if (confettiPink != null)
                        {
                            confettiPink.gameObject.layer = 0;
                        }
                    };
                })
        }));

         return msg;
    }

    /// <summary>
    /// Show message about cataclysm.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog CataclysmDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Cataclysm.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        // AutoClose dialog. A roof sprite and two particle emitters are attached below.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.AutoClose, text, LangLibrary.GetText("Cataclysm.Title"), "CataclysmIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Center, Palette.Red, 0, callBack, "Audio/SFX/event_disaster");
        
        //roof
        KSprite roof = new GameObject("Roof").AddComponent<KSprite>();
        roof.transform.parent = dialog.TitleIcon.transform;
        // The roof hangs off the title icon at (209, -38) and is swung by the repeating sequence
        // below.
        roof.transform.localPosition = new Vector3(209, -38, -0.1f);
        roof.gameObject.layer = 8;
        roof.SortingOrder = 1;
        roof.CollectionPath = "Atlases/Gameplay/Gameplay";
        roof.SpritePath = "Roof";
        roof.Load();

        //starts animation
        roof.RunAction(new ActionRepeatForever(new ActionSequence(
            new ActionFiniteTime[]
        {
            new ActionDelay(1),
            new ActionEaseExponentialOut(new ActionRotateTo(new Vector3(0, 0, -25), 1)),
            new ActionEaseSinOut(new ActionRotateTo(new Vector3(0, 0, -18), 1)),
            new ActionEaseSinIn(new ActionRotateTo(new Vector3(0, 0f, -23), 1)),
            new ActionEaseBounceOut(new ActionRotateTo(new Vector3(0, 0, 0), 0.5f))
        })));

        ParticleSystem bricks = (UnityEngine.Object.Instantiate(Resources.Load("Particles/Bricks")) as GameObject).GetComponent<ParticleSystem>();
        bricks.transform.parent = dialog.transform;
        // Both emitters start 50 units past the left screen edge (x = -ScreenCenter.x - 50), level
        // with the title icon, at z = -9.
        bricks.transform.position = new Vector3(-Help.ScreenCenter.x - 50, dialog.TitleIcon.transform.position.y, -9);

        ParticleSystem cars = (UnityEngine.Object.Instantiate(Resources.Load("Particles/Cars")) as GameObject).GetComponent<ParticleSystem>();
        cars.transform.parent = dialog.transform;
        cars.transform.position = new Vector3(-Help.ScreenCenter.x - 50, dialog.TitleIcon.transform.position.y, -9);
        
        // On close the emitters are detached from the dialog and stop looping, so they are not
        // removed together with the dialog when it is destroyed.
        dialog.OnCloseHandler += (DialogArgs res) =>
        {
            bricks.transform.parent = null;
            bricks.loop = false;

            cars.transform.parent = null;
            cars.loop = false;
        };

        // On destroy the detached emitters are moved to layer 0. Unlike the confetti in
        // WarVictoryDialog, they are not checked for null first.
        dialog.DestroyAction += () => 
        {
            bricks.gameObject.layer = 0;
            cars.gameObject.layer = 0;
        };

        // The cataclysm tutorial flag is shared with PlagueDialog, so whichever of the two dialogs
        // appears first shows the tutorial.
        if (RealPlayer.CataclysmTutorial)
        {
            ShowCataclysmTutorial();
        }
        // The counter goes up on every call, independent of the tutorial.
        RealPlayer.Cataclysms++;
        return dialog;
    }

    /// <summary>
    /// Show message about plague.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog PlagueDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.black;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Plague.Text");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.AutoClose, text, LangLibrary.GetText("Plague.Title"), "PlagueIcon", Color.white, Color.white, 0, PopupDialog.HeaderStyle.Center, Palette.PlagueGreen, 0, callBack, "Audio/SFX/event_epidemic");

        // Same shared flag as CataclysmDialog. A plague shown first uses up the cataclysm
        // tutorial.
        if (RealPlayer.CataclysmTutorial)
        {
            ShowCataclysmTutorial();
        }
        RealPlayer.Plagues++;
        return dialog;
    }

    /// <summary>
    /// Clears the flag before queuing the two tutorial steps, so a second call in the same run does
    /// not queue them again.
    /// </summary>
    private static void ShowCataclysmTutorial()
    {
        RealPlayer.CataclysmTutorial = false;
        TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.Cataclysm"), LangLibrary.GetTutorial("dictator_tutorial_25"));
        TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.CataclysmDestroyOil"), LangLibrary.GetTutorial("dictator_tutorial_26"));
        TutorialControl.Instance.Layer = 8;
    }

    /// <summary>
    /// Show message about oil derrick.
    /// </summary>
    /// <param name="callBack"></param>
    public static PopupDialog OilDerrickDialog(DialogHandler callBack)
    {
        KText text = new GameObject("Text").AddComponent<KText>();
        text.Color = Color.white;
        text.FontPath = "Fonts/MyriadPro";
        text.FontSize = 30;
        text.Text = LangLibrary.GetText("Oil.DialogText");
        text.MaxWidth = Help.ScreenSize.x * 0.8f;
        text.Load();

        KText tip = new GameObject("Text").AddComponent<KText>();
        tip.Color = Palette.Gold;
        tip.FontPath = "Fonts/MyriadPro";
        tip.FontSize = 25;
        // The 4 filled into the tip matches the four derricks drawn around the title icon below.
        tip.Text = string.Format(LangLibrary.GetText("Oil.DialogTip"), 4);
        tip.MaxWidth = Help.ScreenSize.x * 0.8f;
        tip.Load();

        StackPanel panel = new GameObject("Panel").AddComponent<StackPanel>();

        panel.SortingOrder = 1;
        panel.Layer = 8;

        panel.AddChild(text);
        panel.AddChild(tip);

        // The panel is sorted after both children are added, then given to Show as the dialog
        // body.
        panel.Sort();
        // The 300000 passed to Show and the amount on the Yes button must match.
        PopupDialog dialog = PopupDialog.Show(PopupDialog.MessageMode.Ask, panel, LangLibrary.GetText("Oil.DialogTitle"), "OilTitleIcon", Color.white, Color.white, -70, PopupDialog.HeaderStyle.Center, Palette.Oil, 300000, callBack, "Audio/SFX/oil_derricks_dlg");

        //icon
        KSprite iconBack = new GameObject("BackIcon").AddComponent<KSprite>();
        iconBack.CollectionPath = "Atlases/Gameplay/Gameplay";
        iconBack.gameObject.layer = 8;
        iconBack.SortingOrder = 1;
        iconBack.SpritePath = "OilIconBack";
        iconBack.Color = Color.white;
        iconBack.transform.parent = dialog.TitleIcon.transform;
        // z = 0.01 puts the background behind the derricks, whose z values are ±0.001.
        iconBack.transform.localPosition = new Vector3(0, 0, 0.01f);

        // Each of the four derricks gets its own color, position and scale from the switch on its
        // index. Only the fourth uses the lighter oil color.
        for (int i = 0; i < 4; i++)
        {
            KSprite derrick = new GameObject("Derrick").AddComponent<KSprite>();
            derrick.CollectionPath = "Atlases/Gameplay/Gameplay";
            derrick.gameObject.layer = 8;
            derrick.SortingOrder = 1;
            derrick.SpritePath = "Derrick";
            derrick.transform.parent = dialog.TitleIcon.transform;

            switch (i)
            {
                case 0:
                    derrick.Color = Palette.Oil;
                    derrick.transform.localPosition = new Vector3(26, 26, -0.001f);
                    break;
                case 1:
                    derrick.Color = Palette.Oil;
                    derrick.transform.localPosition = new Vector3(-165, -22, -0.001f);
                    derrick.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    break;
                case 2:
                    derrick.Color = Palette.Oil;
                    derrick.transform.localPosition = new Vector3(-195, 50, 0.001f);
                    derrick.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                    break;
                case 3:
                    derrick.Color = Palette.LightOil;
                    derrick.transform.localPosition = new Vector3(-21, 130, -0.001f);
                    derrick.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                    break;
                default:
                    break;
            }
        }

        dialog.YesButton.NormalColor = Palette.Gold;
        dialog.YesButton.TextColor = Color.black;
        dialog.YesButton.Text = Help.FormatMoney(300000);
        dialog.YesButton.Load();

        KSprite moneyIcon = new GameObject("MoneyIcon").AddComponent<KSprite>();
        moneyIcon.CollectionPath = "Atlases/Gameplay/Gameplay";
        moneyIcon.gameObject.layer = 8;
        moneyIcon.SortingOrder = 1;
        moneyIcon.SpritePath = "MoneyIcon";
        moneyIcon.Color = Color.black;
        moneyIcon.transform.parent = dialog.YesButton.transform;

        KText yesText = new GameObject("Yes").AddComponent<KText>();
        yesText.transform.parent = dialog.YesButton.transform;
        yesText.gameObject.layer = 8;
        yesText.SortingOrder = 1;
        yesText.Color = Color.black;
        yesText.FontPath = "Fonts/Rodchenko";
        yesText.HorizontalAlignment = TextLabel.HorizontalAlignment.Center;
        yesText.VerticalAlignment = TextLabel.VerticalAlignment.Center;
        yesText.FontSize = 29;
        yesText.Text = LangLibrary.GetText("Oil.YesButton");
        // Here the extra "Yes" text goes above the label, half a label height plus 20 up, the
        // reverse of BuyMoneyDialog, where the cost sits below.
        yesText.transform.localPosition = new Vector3(0f, dialog.YesButton.Label.Size.y * 0.5f + COST_LABLES_OFFSET, -0.1f);
        yesText.Load();

        // after the yes text, because yesText.Size is used
        dialog.YesButton.Label.transform.localPosition = new Vector3(COST_LABLES_OFFSET, yesText.Size.y * -0.5f - COST_LABLES_OFFSET, -0.1f);
        moneyIcon.transform.localPosition = new Vector3(dialog.YesButton.Label.Size.x * -0.5f, dialog.YesButton.Label.transform.localPosition.y + 5, -0.1f);


        // One-shot oil tutorial: the flag is cleared, then two steps are queued.
        if (RealPlayer.OilTutorial)
        {
            RealPlayer.OilTutorial = false;
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.OilDerricks"), LangLibrary.GetTutorial("dictator_tutorial_28"));
            TutorialControl.Instance.AddStep(LangLibrary.GetText("Tutorial.OilRichesRep"), LangLibrary.GetTutorial("dictator_tutorial_29"));
            TutorialControl.Instance.Layer = 8;
        }
        return dialog;
    }

}
