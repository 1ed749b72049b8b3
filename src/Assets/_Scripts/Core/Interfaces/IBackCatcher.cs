/*
 * Lets an implementer expose one argument-less Action for back-button presses.
 */
using System;

public interface IBackCatcher
{
    Action OnBackButtonPressed { get; }
}
