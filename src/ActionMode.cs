/// <summary>
/// Byte-sized enum: None 0, Primary 1, Secondary 2.
/// </summary>
public enum ActionMode : byte { None, Primary, Secondary }
