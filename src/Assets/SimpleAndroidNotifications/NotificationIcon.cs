/*
 * Names the small icon choices a scheduled notification can show.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell, Clock, Event, Heart, Message, Star
    }
}
