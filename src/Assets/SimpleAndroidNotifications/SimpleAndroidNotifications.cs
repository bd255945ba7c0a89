/*
 * Declares two enumerations with no behaviour: a set of named notification icon choices, and three
 * notification execution modes, Schedule, Exact and ExactAndAllowWhileIdle.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Search,
        Skull,
        Star,
        Sync,
        Wrench
    }
    public enum NotificationExecuteMode
    {
        Schedule,
        Exact,
        ExactAndAllowWhileIdle
    }

}
