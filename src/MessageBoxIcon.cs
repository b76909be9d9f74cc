/// <summary>
/// The icon a message box shows next to its text.
/// </summary>
public enum MessageBoxIcon
{
    Notice = 0, // 알림
}
