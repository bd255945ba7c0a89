/*
 * Sets up and completes a shop purchase for one product, a character, weapon, upgrade or horse,
 * chosen by the public flags and index fields. SetShowcase fills the panel's title, image and both
 * prices from those fields. Purchase hands the matching store product to IAPmanager for real
 * money, while CurrencyPurchase spends the in-game bank balance and records ownership in
 * PlayerPrefs directly. The flags are checked in the order character, weapon, upgrade, horse, so
 * the first one set wins, and both purchase paths clear all four afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGamePurchaser : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest instance, so other code can reach the shop through the type.
	/// </summary>
	public static InGamePurchaser manager;

    /// <summary>
    /// After a currency purchase this trigger is removed from Level.manager.triggerList, and it is
    /// also hidden when the product is a character.
    /// </summary>
    public Transform lastTrigger;

	[Header("Characters")]
    public bool character;
	public int characterNumber;
    GameObject panel;

	[Header("Weapons")]
	public bool weapon;
    public int weaponType;
    public int weaponModel;

	[Header("Upgrades")]
	public bool upgrade;
    /// <summary>
    /// Counted from 1. Arrays are indexed with upgradeNumber - 1, so upgrade 1 reads element 0.
    /// </summary>
    public int upgradeNumber;

	[Header("Horse")]
	public bool horse;
	public int horseNumber;

	[Header("Referências")]
    public Text productTitle;
    public Image productImage;
    public Text productPriceText;
    public Text productCurrencyText;
    public Text weaponPower;
    public Text weaponRange;
    public Text lifeCount;

    private new Animation animation;
    string productName;
    Sprite productSprite;
    string productPrice;
    int productCurrencyPrice;

    void Awake()
    {
        manager = this;
        panel = transform.GetChild(0).gameObject;
    }

    public void SetShowcase()
    {
        // Character prices come from CharDetails and IAPmanager. A promo price replaces the normal
        // one when IAPmanager reports the character as on promotion.
        if (character)
        {
            productImage.color = Color.white;
			productImage.transform.localScale = Vector3.one;
            productImage.transform.eulerAngles = Vector3.one;

			productSprite = Stats.manager.characterColorMugshots[characterNumber];
            productName = LanguageDictionary.GetTranslation(CharDetails.names[characterNumber]);
            productCurrencyPrice = CharDetails.characterPrices[characterNumber];
			productPrice = IAPmanager.CharacterPrice(characterNumber);

			if (IAPmanager.isCharacterPromo(characterNumber))
				productPrice = IAPmanager.PromoCharacterPrice(characterNumber);
        }
        else if (weapon)
        {
            productImage.color = Color.white;
            productImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            productImage.transform.eulerAngles = new Vector3(0, 0, 30);

            // The melee picture is the default. Revolvers and shotguns overwrite it, while type 2
            // keeps it.
            productSprite = Weapons.manager.meeleePictures[weaponModel];

            if (weaponType == 0)
            {
                productName = LanguageDictionary.GetTranslation("Revolver");
                productSprite = Weapons.manager.revolverPictures[weaponModel];
                productPrice = IAPmanager.RevolverPrice(weaponModel);
                productCurrencyPrice = CharDetails.revolverPrices[weaponModel];
            }
                
            else if (weaponType == 1)
            {
                productName = LanguageDictionary.GetTranslation("Shotgun");
                productSprite = Weapons.manager.shotgunPictures[weaponModel];
                productPrice = IAPmanager.ShotgunPrice(weaponModel);
                productCurrencyPrice = CharDetails.shotgunPrices[weaponModel];
            }
                
            else if (weaponType == 2)
            {
                // This generic name is replaced for models 0 to 3.
                productName = LanguageDictionary.GetTranslation("Meelee");
                
                if (weaponModel == 0)
                    productName = LanguageDictionary.GetTranslation("Machete");
                else if (weaponModel == 1)
                    productName = LanguageDictionary.GetTranslation("Butcher Knife");
                else if (weaponModel == 2)
                    productName = LanguageDictionary.GetTranslation("Hammer");
                else if (weaponModel == 3)
                    productName = LanguageDictionary.GetTranslation("Pickaxe");

                productCurrencyPrice = CharDetails.meeleePrices[weaponModel];
                productPrice = IAPmanager.MeeleePrice(weaponModel);
            }
            
        }
        else if (upgrade)
        {
            productImage.color = CharDetails.darkUI;
			productImage.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			productImage.transform.eulerAngles = new Vector3(0, 0, 30);

			productSprite = Weapons.manager.upgradePictures[upgradeNumber-1];

            if (upgradeNumber == 1)
                productName = LanguageDictionary.GetTranslation("Dual Guns");
            else if (upgradeNumber == 2)
                productName = LanguageDictionary.GetTranslation("Sight");
            else if (upgradeNumber == 3)
                productName = LanguageDictionary.GetTranslation("Power Bullet");
            else if (upgradeNumber == 4)
            {
                // Upgrade 4 is displayed as the horse, unrotated and untinted, but it keeps the
                // upgrade prices.
                productImage.transform.eulerAngles = Vector3.zero;
                productImage.color = Color.white;
                productSprite = Weapons.manager.horsePictures[0];
                productName = LanguageDictionary.GetTranslation ("Horse");
            }
			
			productCurrencyPrice = CharDetails.upgradePrices[upgradeNumber-1];
			productPrice = IAPmanager.UpgradePrice(upgradeNumber-1);
		}
		else if (horse)
		{
			productImage.transform.eulerAngles = Vector3.zero;
			productImage.color = Color.white;
			productSprite = Weapons.manager.horsePictures[horseNumber];
			productName = LanguageDictionary.GetTranslation ("Horse");

			// 5 is the value CurrencyPurchase writes for owned items, so once "u4" holds it,
			// horses show promo prices.
			if (PlayerPrefs.GetInt("u4") != 5)
			{
				productCurrencyPrice = CharDetails.horsePrices[horseNumber];
				productPrice = IAPmanager.HorsePrice(horseNumber);
			}
			else
			{
				productCurrencyPrice = CharDetails.promoHorsePrices[horseNumber];
				productPrice = IAPmanager.PromoHorsePrice(horseNumber);
			}
		}

        // Every branch feeds these four fields. With no flag set, the previous product's values
        // are shown again.
        productTitle.text = productName;
        productCurrencyText.text = productCurrencyPrice.ToString();
        productImage.sprite = productSprite;
        productPriceText.text = productPrice;
    }

    

    public void Purchase()
    {
        if (character)
        {
            IAPmanager.instance.Purchase(IAPmanager.characters[characterNumber]);
        }
        else if (weapon)
        {
            // These static fields carry the weapon's type and model alongside the product id.
            IAPmanager.isWeapon = true;
            IAPmanager.weaponType = weaponType;
            IAPmanager.weaponModel = weaponModel;
            
            if (weaponType == 0)
                IAPmanager.instance.Purchase(IAPmanager.revolvers[weaponModel]);
            else if (weaponType == 1)
                IAPmanager.instance.Purchase(IAPmanager.shotguns[weaponModel]);
            else if (weaponType == 2)
                IAPmanager.instance.Purchase(IAPmanager.meelee[weaponModel]);
        }
        else if (upgrade)
        {
            IAPmanager.isUpgrade = true;
            IAPmanager.upgradeNumber = upgradeNumber;
            IAPmanager.instance.Purchase(IAPmanager.upgrades[upgradeNumber-1]);
        }
		else if (horse)
		{
			IAPmanager.isHorse = true;
			IAPmanager.horseNumber = horseNumber;

			if (PlayerPrefs.GetInt("u4") != 5)
				IAPmanager.instance.Purchase(IAPmanager.horses[horseNumber]);
			else
			{
				IAPmanager.isPromo = true;
				// A promo product id is the horse id with IAPmanager.promo as a prefix.
				IAPmanager.instance.Purchase(IAPmanager.promo + IAPmanager.horses[horseNumber]);
			}
		}

		// The window closes and the flags reset as soon as the request is made.
		Game.manager.HidePurchaseWindow();

		character = false;
		weapon = false;
		upgrade = false;
		horse = false;
	}

	public void CurrencyPurchase()
	{
		// With too little balance nothing happens: the window stays open and the flags stay set.
		if (Stats.manager.totalBankBalance >= productCurrencyPrice)
		{
			Stats.manager.ChangeBalance(-productCurrencyPrice);
			Stats.manager.SaveMoney();

			if (character)
			{
				Debug.Log("Character purchased with currency");
				PlayerPrefs.SetInt(CharDetails.charLockName[characterNumber], 1);
			}
			else if (weapon)
			{
				Debug.Log("Weapon purchased with currency");
				// Ownership keys join a prefix and numbers, so weapon type 1, model 2 writes "w12"
				// = 5. Upgrades use "u" plus the number and horses "h" plus the number.
				PlayerPrefs.SetInt("w" + weaponType.ToString() + weaponModel.ToString(), 5);
				Weapons.manager.ChooseWeaponType(weaponType);
				Weapons.manager.ChooseWeaponModel(weaponModel);
			}
			else if (upgrade)
			{
				Debug.Log("Upgrade purchased with currency");
				PlayerPrefs.SetInt("u" + upgradeNumber.ToString(), 5);
				Weapons.manager.ChooseUpgrade(upgradeNumber);
			}
			else if (horse)
			{
				Debug.Log("Horse purchased with currency");
				PlayerPrefs.SetInt("h" + horseNumber.ToString(), 5);
				// The chosen horse is stored in "ch", and then upgrade 4 is selected.
				PlayerPrefs.SetInt("ch", horseNumber);
				Weapons.manager.ChooseUpgrade(4);
			}

			if (Level.manager.lastPurchaseTrigger != null)
				Level.manager.lastPurchaseTrigger.GetComponent<SpriteRenderer>().color = Color.grey;

			Game.manager.HidePurchaseWindow();
			Level.manager.triggerList.Remove(lastTrigger);

			// Only character triggers are hidden; the others stay visible.
			if (character)
				lastTrigger.gameObject.SetActive(false);

			character = false;
			weapon = false;
			upgrade = false;
			horse = false;
		}
	}
}
