/*
 * Callback that receives a notification action and returns a bool.
 */
namespace GetSocialSdk.Core
{
    public delegate bool NotificationActionListener(NotificationAction action);
}
