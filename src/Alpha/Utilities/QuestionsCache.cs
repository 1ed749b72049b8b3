/*
 * Holds questions with their target, flags and optional yes/no actions on a stack, so LoadQuestion
 * returns the most recently saved one first.
 */
using System;
using System.Collections.Generic;

public class QuestionsCache 
{
    private Stack<CachedQuestion> _cache = new Stack<CachedQuestion>();
    public int Count { get { return _cache.Count; } }
    public void SaveQuestion(Target target, Question q, bool isActiveConsul, bool withoutFee, Action yesAction = null, Action noAction = null)
    {
        _cache.Push(new CachedQuestion
            {
                Target = target,
                Question = q,
                IsConsulUsed = isActiveConsul,
                WithoutFee = withoutFee,
                YesAction = yesAction,
                NoAction = noAction
            });

    }

    public CachedQuestion LoadQuestion()
    {
        // Stack.Pop throws InvalidOperationException when empty, so check Count first.
        return _cache.Pop();
    }
}
