/*
 * Marks a level object as a purchase point for a character, weapon, upgrade or horse chosen by its
 * inspector flags. Start registers it with Level.manager and checks ownership against the
 * PlayerPrefs keys that IAPmanager.Unlock writes, greying or replacing owned triggers.
 * SetPurchaser copies its item into InGamePurchaser. ShowPurchaseWindow opens the purchase window,
 * or for an owned item calls InGamePurchaser.Purchase directly.
 */
using UnityEngine;

public class PurchaseTrigger : MonoBehaviour
{
    [Header("Characters")]
    public bool character;
    public int characterNumber;
    public bool characterPack;
    public int characterPackNumber;
    [Header("Weapons")]
    public bool weapon;
    public int weaponType;
    public int weaponModel;
    [Header("Upgrades")]
    public bool upgrade;
    public int upgradeNumber;
    [Header("Horse")]
    public bool horse;
    public int horseNumber;

    void Start()
    {
        Level.manager.triggerList.Add(transform);
        isUnlocked();
    }

    /// <summary> Method returns True if the character, weapon, upgrade or horse of this trigger is already unlocked.</summary>
    public bool isUnlocked()
    {
        // Side effect: each ownership check makes this trigger's first child the object that
        // IAPmanager.Unlock hides or greys after a purchase.
        if (transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
        {
            Level.manager.lastPurchaseTrigger = transform.GetChild(0).gameObject;
        }

        bool foundIt = false;

        // Characters count as owned with any nonzero value, since Unlock stores 1 for them; other
        // items need exactly 5. Flags are checked independently, so any one owned item is enough.
        if (character && PlayerPrefs.GetInt(CharDetails.charLockName[characterNumber]) != 0)
        {
            foundIt = true;
        }
        if (weapon && PlayerPrefs.GetInt("w" + weaponType + weaponModel) == 5)
        {
            foundIt = true;
        }
        if (upgrade && PlayerPrefs.GetInt("u" + upgradeNumber) == 5)
        {
            foundIt = true;
        }
        if (horse && PlayerPrefs.GetInt("h" + horseNumber) == 5)
        {
            foundIt = true;
        }

        if (foundIt)
        {
            ChangeTriggerStatus();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equips only and assumes ownership is already recorded. A horse is selected through "ch" and
    /// then upgrade 4.
    /// </summary>
    public void UnlockItem()
    {
        if(!character)
        {
            if (weapon)
            {
                Weapons.manager.ChooseWeaponType(weaponType);
                Weapons.manager.ChooseWeaponModel(weaponModel);
            }
            if (upgrade)
            {
                Weapons.manager.ChooseUpgrade(upgradeNumber);
            }

            if (horse)
            {
                PlayerPrefs.SetInt("ch", horseNumber);
                Weapons.manager.horseNumber = horseNumber;
                Weapons.manager.ChooseUpgrade(4);
            }
        }
    }

    void ChangeTriggerStatus()
    {
        // this changes the demochar target to random one
        if (character && transform.parent.parent.GetComponent<RandomDemoChar>() != null)
        {
            RandomDemoChar demoTarget = transform.parent.parent.GetComponent<RandomDemoChar>();
            // The owned demo character is replaced only while attempts remain. Destroy takes
            // effect at the end of the frame, so the following lines can still use the parent.
            if (demoTarget.attempts < demoTarget.demoChars.Length)
            {
                Destroy(transform.parent.gameObject);
                Level.manager.targetList.Remove(transform.parent);
                Level.manager.demoCharactersList.Remove(transform);
                demoTarget.NewRandomChar();
                transform.parent.gameObject.SetActive(false);
            }
        }

        // this changes the actual purchase trigger color
        if (transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.grey;
        }
    }

    public void SetPurchaser()
    {
        // Priority runs character, then weapon, upgrade, horse; only the first flag that is set
        // gets copied.
        InGamePurchaser.manager.character = false;
        InGamePurchaser.manager.weapon = false;
        InGamePurchaser.manager.upgrade = false;

        if (character)
        {
            InGamePurchaser.manager.character = true;
            InGamePurchaser.manager.characterNumber = characterNumber;
            Stats.manager.IAPcharacterTriggered = true;
        }
        else if (weapon)
        {
            InGamePurchaser.manager.weapon = true;
            InGamePurchaser.manager.weaponType = weaponType;
            InGamePurchaser.manager.weaponModel = weaponModel;
            Stats.manager.IAPweaponTriggered = true;
        }
        else if (upgrade)
        {
            InGamePurchaser.manager.upgrade = true;
            InGamePurchaser.manager.upgradeNumber = upgradeNumber;
            Stats.manager.IAPupgradeTriggered = true;
        }
        else if (horse)
        {
            InGamePurchaser.manager.horse = true;
            InGamePurchaser.manager.horseNumber = horseNumber;
            Stats.manager.IAPhorseTriggered = true;
        }
        Debug.Log("Purchaser set");
    }
    
    public void ShowPurchaseWindow()
    {
        // isUnlocked also sets lastPurchaseTrigger, so a purchase made from the window updates
        // this trigger.
        InGamePurchaser.manager.SetShowcase();
        if (!isUnlocked())
        {
            Game.manager.ShowPurchaseWindow();
        }
        else
        {
            InGamePurchaser.manager.Purchase();
        }
    }

    void OnDrawGizmos()
    {
        // Editor-only marker: a half-transparent green cube of size 0.5, lifted by half its height
        // so its base sits at the trigger's position.
        Gizmos.color = new Color32(0, 255, 0, 125);
        Gizmos.DrawCube(transform.position + new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.5f, 0.5f));
    }
}
