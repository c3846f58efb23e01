/*
 * Static helpers around Unity's iOS NotificationServices that register for alerts, badges and
 * sounds, schedule and cancel local notifications, clear the icon badge and open the app's
 * Settings page.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;
/// <summary>
/// ローカルプッシュ通知クラス
/// </summary>
public class IOSLocalNotification
{

    public IOSLocalNotification()
    {
    }

    public static void OpenAppSettingPage()
    {
        // On iOS the app-settings: URL opens this app's own page in the Settings app.
        Application.OpenURL("app-settings:");
    }

    public static void CleanIconBadge()
    {
        NotificationServices.applicationIconBadgeNumber = 0;
    }

    /// <summary>
    /// badgeNumber is 1 when callers omit it. The notification fires delayTime seconds from now.
    /// </summary>
    public static void SetNotification(string message, int delayTime,
                                       int badgeNumber = 1)
    {
        var notification = new LocalNotification();
        notification.alertBody = message;
        // Uses local time, so a delayTime of 60 schedules the alert one minute from the call.
        notification.fireDate = DateTime.Now.AddSeconds(delayTime);
        notification.applicationIconBadgeNumber = badgeNumber;
        NotificationServices.ScheduleLocalNotification(notification);
    }


    public static void RegisterNotificationSettings()
    {
        // Requests alert, badge and sound together.
        NotificationServices.RegisterForNotifications(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
    }

    public static void CancelAllNotifications()
    {
        NotificationServices.CancelAllLocalNotifications();
    }
}
