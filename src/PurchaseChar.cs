/*
 * Buys the selected character with in-game money. Purchase prices it from CharDetails, using the
 * promo price when IAPmanager.isCharacterPromo is true. If the balance suffices, it spends the
 * money, runs IAPmanager.Unlock with the base ID, selects the character and logs a currency event;
 * otherwise nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class PurchaseChar : MonoBehaviour
{
    public Transform boxMoney;
    int charPrice = 500;

    public void Purchase()
    {
        int charNumber = SelectCharacter.selectedCharacter;
        string charID = CharDetails.charLockName[charNumber];
        charPrice = CharDetails.characterPrices[charNumber];

        if (IAPmanager.isCharacterPromo(charNumber))
        {
            charPrice = CharDetails.promoPrice;
        }
        
        // Integer division, e.g. a stored 1001 with multiplier 2 gives 500.
        int money = PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier;
        if (money >= charPrice)
        {
            Bank.manager.SpendMoney(charPrice);

            IAPmanager.instance.Unlock(IAPmanager.characters[charNumber]);

            IAPmanager.instance.UnlockWeapons(charNumber);

            SelectCharacter.manager.SelectThis(charNumber);
            SelectCharacter.manager.characterChecks[charNumber].SetActive(true);

			// ANALYTICS
			Dictionary<string, object> parameters0d = new Dictionary<string, object>();
			parameters0d.Add("currency", 1);
			Analytics.CustomEvent("purchase_characters",parameters0d);
        } 
    } 
}
