// Stand-in for Unity's iOS local notification service (a device service is not rebuilt): it keeps
// what is scheduled and the icon badge number, and prints a line for each change.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS;

[Flags]
public enum NotificationType { Alert = 1, Badge = 2, Sound = 4 }

public class LocalNotification
{
    public string alertBody { get; set; }
    public DateTime fireDate { get; set; }
    public int applicationIconBadgeNumber { get; set; }
}

public static class NotificationServices
{
    private static readonly List<LocalNotification> scheduled = new();
    private static int badge;

    public static LocalNotification[] scheduledLocalNotifications => scheduled.ToArray();

    public static int applicationIconBadgeNumber
    {
        get => badge;
        set => Console.WriteLine($"[iOS] icon badge {badge = value}");
    }

    public static void RegisterForNotifications(NotificationType types) => Console.WriteLine($"[iOS] registered for {types}");

    public static void ScheduleLocalNotification(LocalNotification n)
    {
        scheduled.Add(n);
        Console.WriteLine($"[iOS] scheduled '{n.alertBody}' at {n.fireDate:u}, badge {n.applicationIconBadgeNumber}");
    }

    public static void CancelAllLocalNotifications()
    {
        Console.WriteLine($"[iOS] cancelled {scheduled.Count} notification(s)");
        scheduled.Clear();
    }
}
