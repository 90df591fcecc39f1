/*
 * Wraps SimpleAndroidNotifications behind a static Instance, which Start sets after cancelling all
 * pending notifications so earlier schedules do not carry over. Set schedules one notification
 * after the given delay with sound, vibration, light and the given icon and colour, and Cancel
 * removes one by id.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs.
    /// </summary>
    public static LocalNotificationManager Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        CancelAll();
    }

    public void Set(int id, TimeSpan delay, string title, string message, Color iconColor, NotificationIcon icon = NotificationIcon.Event) {

        Debug.Log("SET NOTIFIACTION :"+ delay.ToString()+" "+title);
        NotificationManager.SendCustom(new NotificationParams
        {
            Id = id,
            Delay=delay,
            Title=title,
            Message=message,
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = icon,
            SmallIconColor = iconColor,
            LargeIcon = "app_icon"
        });
    }

    public void CancelAll() {
        Debug.Log("CANCELL ALL");
        NotificationManager.CancelAll();
    }

    public void Cancel(int id) {
        NotificationManager.Cancel(id);
    }
}
