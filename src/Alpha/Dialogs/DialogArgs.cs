using System;

/// <summary>
/// The answer a dialog closes with
/// </summary>
public class DialogArgs : EventArgs
{
    public static readonly DialogArgs Yes = new DialogArgs(true);
    public static readonly DialogArgs No = new DialogArgs(false);

    private DialogArgs(bool isPositive)
    {
        IsPositive = isPositive;
    }

    public bool IsPositive { get; private set; }
}
