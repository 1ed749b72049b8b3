/// <summary>
/// Lists the six causes a revolution can be given for.
/// </summary>
public enum RevolutionReason
{
    RedZone,
    NotEnoughMoney,
    WarLost,
    AssassinationAttempt,
    TooPowerfullFaction,
    AllJailed
}
