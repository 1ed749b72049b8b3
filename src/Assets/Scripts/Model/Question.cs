/// <summary>
/// Data for one question: id, text, faction, type and two answers.
/// </summary>
public struct Question
 {
     public int Id;
     public string Text;
     public int FactionId;
     public int Type;
     public Answer Positive;
     public Answer Negative;
 }
