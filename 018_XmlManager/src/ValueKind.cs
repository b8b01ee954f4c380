/// <summary>
/// Unknown is 0, and String through Bool take the values 1 to 6 in declaration order.
/// </summary>
public enum ValueKind {Unknown=0, String, Int, DWord, Hex, Double, Bool}
