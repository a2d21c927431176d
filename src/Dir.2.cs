/// <summary>
/// Values are -1 and 1 so a direction can be multiplied straight into an x offset.
/// </summary>
public enum Dir : short { Left = -1, Right = 1 }
