/*
 * Unity component that unlocks an achievement at full progress (100) when its object is enabled,
 * disabled or both, as its two flags select. On disable, one achievement ID is special-cased and
 * unlocks only while the character controller's chosen character index is 2 or 20; every other ID
 * unlocks unconditionally.
 */
using UnityEngine;
using GooglePlayGames;

public class UnlockAchievement : MonoBehaviour {

    public string achievementId;
    public string log;
    public bool onEnable = true;
    public bool onDisable = false;

    void OnEnable()
    {
        if(onEnable)
        {
            Achievements.Unlock(achievementId, log, 100.0f);
        }
    }

    void OnDisable()
    {
        if (onDisable && achievementId != "YOUR_ACHIEVEMENT_ID_COUNTERFEIT_MONEY") //I love duct tape
        {
            Achievements.Unlock(achievementId, log, 100.0f);
        }
        if (onDisable && achievementId == "YOUR_ACHIEVEMENT_ID_COUNTERFEIT_MONEY") //I love duct tape!
        {
            if (Character.controller.chosenChar == 2 || Character.controller.chosenChar == 20)
            {
                Achievements.Unlock(achievementId, log, 100.0f);
            }
        }
    }
}
