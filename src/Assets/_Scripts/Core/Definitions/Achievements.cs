/// <summary>
/// Holds 33 achievement ids as string constants, split by a blank line into a group of 19 and a
/// group of 14. Every constant's value is the same as its own name, except Patriot. Code that
/// stores or compares ids therefore sees exactly these strings.
/// </summary>
public static class Achievements
{
    public const string AllGold = "AllGold";
    public const string Anarchy = "Anarchy";
    public const string SayNo = "SayNo";
    public const string BudgetMaster = "BudgetMaster";
    public const string Rich = "Rich";
    public const string Conqueror = "Conqueror";
    public const string ForTheArmy = "ForTheArmy";
    public const string ForTheFreedom = "ForTheFreedom";
    public const string ForThePeople = "ForThePeople";
    public const string ForThePolice = "ForThePolice";
    public const string ForTheRiches = "ForTheRiches";
    public const string Hetero = "Hetero";
    public const string Hitler = "Hitler";
    public const string Monarch = "Monarch";
    /// <summary>
    /// The value is "Peace", not "Patriot", so anything saved or looked up through this constant
    /// uses the id "Peace".
    /// </summary>
    public const string Patriot = "Peace";
    public const string Plots = "Plots";
    public const string SoRich = "SoRich";
    public const string Thinker = "Thinker";
    public const string XXX = "XXX";

    public const string Traitor = "Traitor";
    public const string Adored = "Adored";
    public const string Brain = "Brain";
    public const string Performer = "Performer";
    public const string Castro = "Castro";
    public const string StoneWall = "StoneWall";
    public const string Untouchable = "Untouchable";
    public const string Punisher = "Punisher";
    public const string Victory = "Victory";
    public const string TrueLeader = "TrueLeader";
    public const string OilKing = "OilKing";
    public const string Armageddon = "Armageddon";
    public const string BlackGold = "BlackGold";
    public const string EarthGold = "EarthGold";
}
