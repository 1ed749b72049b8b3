/*
 * Pairs a question with its target, two flags and yes/no callbacks.
 */
using System;

public struct CachedQuestion
{
    public Target Target;
    public Question Question;
    public bool IsConsulUsed;
    public bool WithoutFee;

    public Action YesAction;
    public Action NoAction;
}
