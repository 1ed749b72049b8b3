/*
 * A square Facebook-coloured button whose Waiting property swaps the label for a spinner and
 * disables the button while it is set.
 */
using UnityEngine;

public class SocialButton : KSimpleButton
{
    public const int SIZE = 114;

    UIWaitingIndicator _waitingIndicator;

    public override void Load()
    {
        // Set before base.Load; callers can still resize the button after Load.
        Size = new Vector3(SIZE, SIZE, 0);
        NormalColor = Palette.Facebook;

        base.Load();
    }

    // Waiting //////////////////////////////////////////////////////////////////////////
    public bool Waiting
    {
        // Waiting is true exactly when an indicator exists.
        get { return (_waitingIndicator != null); }
        set
        {
            // Returning on an unchanged value keeps a second indicator from being created or a
            // missing one from being destroyed.
            if (value == Waiting)
                return;

            if (value)
            {
                if (Label != null)
                    Label.gameObject.SetActive(false);

                _waitingIndicator = UIWaitingIndicator.Create();
                _waitingIndicator.transform.parent = transform;
                _waitingIndicator.transform.localPosition = new Vector3(0, -20, -0.1f);
                // Uses the button's layer and sorting order so the spinner draws with it.
                _waitingIndicator.LayerId = Layer;
                _waitingIndicator.SortingOrder = SortingOrder;

                State = KButtonState.Disabled;
            }
            else
            {
                if (Label != null)
                    Label.gameObject.SetActive(true);

                Destroy(_waitingIndicator.gameObject);

                State = KButtonState.Normal;
            }
        }
    }
}
