using UnityEngine;
/// <summary>
/// ローカルプッシュ通知クラス
/// </summary>
public class IOSLocalNotification
{

    public IOSLocalNotification()
    {
    }

    /// <summary>
    /// Static members need no instance, so the public constructor is never needed to call them.
    /// </summary>
    public static void OpenAppSettingPage()
    {
    }

    public static void CleanIconBadge()
    {
    }

    /// <summary>
    /// badgeNumber is 1 when callers omit it; the body ignores every argument.
    /// </summary>
    public static void SetNotification(string message, int delayTime,
                                       int badgeNumber = 1)
    {
    }


    public static void RegisterNotificationSettings()
    {
    }

    public static void CancelAllNotifications()
    {
    }
}
