/// <summary>
/// Six icon kinds, Bell at 0 through Star at 5.
/// </summary>
public enum NotificationIcon
{
    Bell,
    Clock,
    Event,
    Heart,
    Message,
    Star
}
