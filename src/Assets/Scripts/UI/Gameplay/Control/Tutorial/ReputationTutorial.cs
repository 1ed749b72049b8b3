/*
 * Builds the cloud that explains reputation: a stack of four localized hint lines, the second
 * paired with three red X marks and the third with a gold X priced at 20000. It wraps the panel in
 * a cloud at the given position, animates it in and returns it. ReportControl opens it from its
 * hint button.
 */
using UnityEngine;
using uxLib;

public class ReputationTutorial : TalkCloud
{
    public static TalkCloud Create(GameObject parent, Vector3 localPosition)
    {
        var pannel = new GameObject("Panel").AddComponent<StackPanel>();
        pannel.SortingOrder = ORDER;
        pannel.Load();

        // i runs from 1 to 4, selecting the keys Tutorial.RepHint1 to Tutorial.RepHint4.
        for (int i = 1; i < 5; ++i)
        {
            var text = new GameObject("Text").AddComponent<KText>();
            text.FontPath = "Fonts/MyriadPro";
            text.Text = LangLibrary.GetText("Tutorial.RepHint" + i);

            if (i == 3)
            {
                // The localized line serves as the format string, with the amount 20000 as its
                // argument. This matches the salary per point above 10 that ReportControl pays.
                text.Text = string.Format(Help.MoneyFormat, text.Text, 20000);
            }

            text.Color = Color.white;
            text.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
            text.VerticalAlignment = TextLabel.VerticalAlignment.Center;
            text.FontSize = 30;
            text.MaxWidth = (int)(Help.TargetScreenSize.x * 0.65f);
            text.Load();

            if (i == 2)
            {
                var warnHint = new GameObject("WarningHint").AddComponent<StackPanel>();
                warnHint.Offset = 15;
                // Nested panels use the same ORDER as the outer panel, so they share its sorting
                // order.
                warnHint.SortingOrder = ORDER;
                warnHint.AddChild(text);

                var icons = new GameObject("xs").AddComponent<KText>();
                icons.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
                icons.VerticalAlignment = TextLabel.VerticalAlignment.Center;
                icons.FontSize = 40;
                icons.FontPath = "Fonts/Rodchenko";
                icons.Color = Palette.Red;
                icons.Text = string.Empty;

                for (int j = 0; j < 3; ++j)
                {
                    icons.Text += "X";
                }

                icons.Load();

                warnHint.AddChild(icons);
                warnHint.Sort();

                pannel.AddChild(warnHint);
            }
            else if (i == 3)
            {
                var goldHint = new GameObject("WarningHint").AddComponent<StackPanel>();
                goldHint.Offset = 15;
                goldHint.SortingOrder = ORDER;
                goldHint.AddChild(text);

                var icon = new GameObject("xs").AddComponent<KText>();
                icon.HorizontalAlignment = TextLabel.HorizontalAlignment.Left;
                icon.VerticalAlignment = TextLabel.VerticalAlignment.Center;
                icon.FontSize = 40;
                icon.FontPath = "Fonts/Rodchenko";
                icon.Color = Palette.Gold;
                icon.Text = string.Format(Help.MoneyFormat, "X = {0:N0}$", 20000);

                icon.Load();
                goldHint.AddChild(icon);
                goldHint.Sort();

                pannel.AddChild(goldHint);
            }
            else
            {
                pannel.AddChild(text);
            }
        }

        pannel.Sort();

        var cloud = Create(parent, pannel, localPosition, "Atlases/Gameplay/Gameplay", "Cloud", Palette.Darkness, true, false, true, true, tk2dBaseSprite.Anchor.UpperLeft);

        cloud.AnimateIn();

        return cloud;
    }
}
