/// <summary>
/// Data for one answer: text, cost, mark and a reputation array.
/// </summary>
public struct Answer
{
    public string Text;
    public int Cost;
    public string Mark;
    public int[] Reputation;
}
