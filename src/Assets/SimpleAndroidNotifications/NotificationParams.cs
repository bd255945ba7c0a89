/*
 * Plain data holder for one notification: id, delay, texts, icons, execute mode, plus sound,
 * vibration and light settings whose defaults leave all three switched on.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode Mode;
        public bool Sound = true;
        public bool Vibrate = true;
        public int[] Vibration = new int[] { 1000, 1000 };
        public bool Light = true;
        public int LightOnMs = 3000;
        public int LightOffMs = 3000;
        public Color LightColor = Color.green;
    }
}
