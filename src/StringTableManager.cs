/// <summary>
/// String table sections, used where a message box takes a title text ID.
/// </summary>
public static class StringTableManager
{
    /// <summary>
    /// The UI section; as a message box title it is ID 0, the untitled box other screens open with
    /// a literal 0.
    /// </summary>
    public const int UI = 0;
}
