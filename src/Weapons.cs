/*
 * Drives the weapon and upgrade shop. Taps set the current type, model or upgrade, and the
 * SelectOrPurchase methods then either equip an owned item or open an info panel with its currency
 * and store prices. Ownership and selection live in PlayerPrefs: "w"+type+model and "u"+number
 * hold 5 when unlocked, while "cw", "cwm" and "cu" hold the current choice, which WeaponSelector
 * reads to place its highlight. Purchases go either through IAPmanager, with the item recorded in
 * its static fields first, or through in-game money deducted from Stats.manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Weapons : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; the last instance to awake is the one reached as Weapons.manager.
    /// </summary>
    public static Weapons manager;

    /// <summary>
    /// Weapon category: 0 revolver, 1 shotgun, 2 melee, matching the branches throughout this class
    /// and in WeaponSelector.
    /// </summary>
    public int currentWeaponType;
    /// <summary>
    /// Index within the category's arrays, such as revolverPictures or CharDetails.revolverPrices;
    /// set by SetWeaponModel before a select or purchase call.
    /// </summary>
    public int currentWeaponModel;
    public Sprite[] horsePictures;

    /// <summary>
    /// Currency price of the weapon last shown in the info panel; it keeps the 1000 default until
    /// SelectOrPurchaseWeapon shows a locked weapon.
    /// </summary>
    private int currentWeaponPrice = 1000;
    private string currentWeaponIAPPrice = "$";
    

    public Image chosenUpgradeImage;
    public Text weaponPower;
    public Text weaponRange;
    public Text lifeCount;


    

    public Transform upgradeSelector;
    public Transform weaponSelector;

	[Header("UI items")]
	public Sprite[] revolverPictures = new Sprite[1];
	public Sprite[] shotgunPictures = new Sprite[1];
	public Sprite[] meeleePictures = new Sprite[4];
	public Sprite[] upgradePictures = new Sprite[4];

	public Image weaponPictureInfo;
	public Text weaponNameInfo;
	public Text weaponPowerInfo;
	public Text weaponRangeInfo;
	public Text weaponCurrencyPrice;
    public Text weaponIAPPrice;

    [Header("Upgrade sprites")]
	public Image upgrade01spriteA;
	public Image upgrade01spriteB;
	public Image upgrade02sprite;
	public Image upgrade03sprite;

    [Header("Weapons")]
    public GameObject gunFire;
    public RuntimeAnimatorController singleGunAnimatorController;
    public RuntimeAnimatorController dualGunsAnimatorController;
    public RuntimeAnimatorController shotgunAnimatorController;
    public RuntimeAnimatorController meeleeAnimatorController;
    public RuntimeAnimatorController knifeAnimatorController;

    [Header("Revolvers")]
    public GameObject[] revolvers;
    public GameObject[] shotguns;
    public GameObject[] meelee;

	/// <summary>
	/// Upgrade number 1–4, where 4 is the horse; in the saved "cu" key, 0 means no upgrade.
	/// </summary>
	public int currentUpgrade;
    public int horseNumber;

	
	public GameObject UpgradeInfo1;
	public GameObject UpgradeInfo2;
	public GameObject UpgradeInfo3;
	public GameObject UpgradeInfo4;
	public Text upgradeNameInfo;
	public Text upgradeCurrencyPrice;
	public Text upgradeIAPPrice;

	/// <summary>
	/// Set when SelectOrPurchaseUpgrade shows a locked upgrade; PurchaseUpgradeCurrency compares
	/// the balance against it.
	/// </summary>
	int currentUpgradePrice = 1000;
	string currentUpgradeIAPPrice = "$";


	void Awake ()
	{
		manager = this;
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled shop from reacting to
	/// GameEvents purchase events and avoids duplicate handlers when it is re-enabled.
	/// </summary>
	void OnEnable ()
	{
		GameEvents.weaponPurchased += SelectOrPurchaseWeapon;
		GameEvents.upgradePurchased += SelectOrPurchaseUpgrade;
	}

    void OnDisable ()
    {
		GameEvents.weaponPurchased -= SelectOrPurchaseWeapon;
		GameEvents.upgradePurchased -= SelectOrPurchaseUpgrade;
    }


    /// <summary>
    /// Leaves the selected type and model in IAPmanager's static fields before starting the store
    /// purchase, then closes the info panel immediately. A type outside 0–2 starts no purchase but
    /// still hides the panel.
    /// </summary>
    public void PurchaseWeapon ()
	{
		IAPmanager.weaponType = currentWeaponType;
		IAPmanager.weaponModel = currentWeaponModel;
		
		if(currentWeaponType == 0)
		{
			IAPmanager.instance.Purchase(IAPmanager.revolvers[currentWeaponModel]);
		}
		else if(currentWeaponType == 1)
		{
			IAPmanager.instance.Purchase(IAPmanager.shotguns[currentWeaponModel]);
		}
        else if(currentWeaponType == 2)
		{
			IAPmanager.instance.Purchase(IAPmanager.meelee[currentWeaponModel]);
		}

		MainUI.manager.HideWeaponInfo();


	}
    /// <summary>
    /// Buys with in-game money: with enough balance it unlocks the weapon key, equips the weapon,
    /// deducts and saves the price, closes the panel and logs an analytics event. With too little
    /// balance nothing happens. Example: balance 1500 and price 1000 leaves 500.
    /// </summary>
    public void PurchaseWeaponCurrency ()
    {
        if (Stats.manager.totalBankBalance >= currentWeaponPrice)
        {
            // The key is "w" followed by the type and model digits, so type 1 model 2 gives "w12";
            // the value 5 is what isWeaponAvailable checks.
            PlayerPrefs.SetInt("w" + currentWeaponType + currentWeaponModel, 5);
            ChooseWeaponType(currentWeaponType);
            ChooseWeaponModel(currentWeaponModel);
            weaponSelector.GetComponent<WeaponSelector>().RefreshPosition();
            Debug.Log("Unlocked a weapon with in-game currency for " + currentWeaponPrice);

            Stats.manager.ChangeBalance(-currentWeaponPrice);
            Stats.manager.SaveMoney();

            MainUI.manager.HideWeaponInfo();

            Analytics.CustomEvent("purchase_weapons", new Dictionary<string, object>{ 
                				{ "currency", 1} 
			});
        }




    }


	/// <summary>
	/// Type 0 model 0 in the current fields needs no key. Otherwise the weapon counts as owned only
	/// when its "w" key holds exactly 5, and a missing key reads as 0.
	/// </summary>
	public bool isWeaponAvailable (int weaponType, int weaponModel)
	{
		if(currentWeaponType == 0 && currentWeaponModel == 0)
		{
			return true;
		}
		
		if(PlayerPrefs.GetInt("w" + weaponType + weaponModel) == 5)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// An upgrade is owned only when "u"+number holds exactly 5, so nothing is owned by default.
	/// The horse (4) is checked through "u4" here.
	/// </summary>
	public bool isUpgradeAvailable (int upgradeNumber)
	{
		if(PlayerPrefs.GetInt("u" + upgradeNumber) == 5)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Resets all four upgrade icons to opaque black, then dims to alpha 50 those the current
	/// weapon type cannot use: upgrade 1's two sprites for any non-revolver type, and every icon
	/// for melee. Example: a shotgun leaves upgrades 2 and 3 opaque.
	/// </summary>
	public void UpdateUpgrades ()
	{
		upgrade01spriteA.color = new Color32(0,0,0,255);
		upgrade01spriteB.color = new Color32(0,0,0,255);
		upgrade02sprite.color = new Color32(0,0,0,255);
		upgrade03sprite.color = new Color32(0,0,0,255);

        if(currentWeaponType != 0)
        {
            upgrade01spriteA.color = new Color32(0, 0, 0, 50);
            upgrade01spriteB.color = new Color32(0, 0, 0, 50);
        }

        if(currentWeaponType == 2)
        {
            upgrade01spriteA.color = new Color32(0, 0, 0, 50);
            upgrade01spriteB.color = new Color32(0, 0, 0, 50);
            upgrade02sprite.color = new Color32(0, 0, 0, 50);
            upgrade03sprite.color = new Color32(0, 0, 0, 50);
        }
	}

	public void SetWeaponType (int weaponType = 0)
	{
		currentWeaponType = weaponType;
	}

	public void SetWeaponModel (int weaponModel = 0)
	{
		currentWeaponModel = weaponModel;
	}

	public void SetUpgrade (int upgradeNumber = 0)
	{
		currentUpgrade = upgradeNumber;
	}

	/// <summary>
	/// Plays the sound for the type and saves it as "cw"; a type outside 0–2 is still saved but
	/// plays nothing. It neither refreshes the selector nor the character, so callers follow it
	/// with ChooseWeaponModel.
	/// </summary>
	public void ChooseWeaponType (int weaponType = 0)
	{
        if (weaponType == 0)
        {
            Audio.manager.Play("revolverReload");
        }

        if (weaponType == 1)
        {
            Audio.manager.Play("shotgunReload");
        }

        if (weaponType == 2)
        {
            Audio.manager.Play("meeleeSelect");
        }


		PlayerPrefs.SetInt("cw", weaponType);
	}

    /// <summary>
    /// "cwm" is saved before RefreshPosition because the selector reads both "cw" and "cwm" from
    /// PlayerPrefs, and ChangeWeapons runs only after both keys are current.
    /// </summary>
    public void ChooseWeaponModel (int weaponModel = 0)
    {
        PlayerPrefs.SetInt("cwm", weaponModel);
        weaponSelector.GetComponent<WeaponSelector>().RefreshPosition();

        Character.controller.ChangeWeapons();
    }


	/// <summary>
	/// Toggles the saved upgrade. Choosing the number already in "cu" clears it to 0, but only when
	/// horseNumber equals the character's current horse; any other number replaces it. Example:
	/// "cu" 2 and choosing 2 gives 0, while choosing 3 gives 3.
	/// </summary>
	public void ChooseUpgrade (int upgradeNumber = 0)
	{
        int upgradeSaved = PlayerPrefs.GetInt("cu");

		if(upgradeNumber == upgradeSaved) // Caso desative, troca para sem upgrade
		{
			Debug.Log("<color=blue>De-selected upgrade " + upgradeNumber + "</color>");
            if(horseNumber == Character.controller.currentHorse)
            {
                PlayerPrefs.SetInt("cu", 0);
            }

        } else
		{
            PlayerPrefs.SetInt("cu", upgradeNumber);
            
        }

        upgradeSelector.GetComponent<WeaponSelector>().RefreshPosition();


        // Upgrades 1–3 call Unlock on every choice, including de-selection. The horse snort and
        // achievement need a change from another value to 4.
        if (upgradeNumber == 1)
        {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_DUAL_GUNS");
        }

        if (upgradeNumber == 2)
        {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_SIGHT");
        }

        if (upgradeNumber == 3)
        {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_POWER_BULLET");
        }

        if (upgradeSaved != 4 && upgradeNumber == 4)
        {
            Audio.manager.Play("horseSnort");
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_HORSE");
        }

        Character.controller.ChangeWeapons();
	}
    
    /// <summary>
    /// Copies power, range and life from the character controller into the UI texts, then re-dims
    /// the upgrade icons for the current weapon type.
    /// </summary>
    public void RefreshStats ()
    {
        weaponPower.text = Character.controller.weaponPower.ToString();
        weaponRange.text = Character.controller.weaponRange.ToString();
        lifeCount.text = Character.controller.initialLifeCount.ToString();
        UpdateUpgrades();
    }

	/// <summary>
	/// Runs from the shop and from GameEvents.weaponPurchased, and only before the game has
	/// started. An owned weapon is equipped. A locked one opens the info panel, filled for its type
	/// with picture, name, fixed power and range texts and both prices, which the purchase methods
	/// later use.
	/// </summary>
	public void SelectOrPurchaseWeapon ()
	{
		if(!Game.manager.hasStarted)
		{
			if(isWeaponAvailable(currentWeaponType,currentWeaponModel))
			{
				ChooseWeaponType(currentWeaponType);
				ChooseWeaponModel(currentWeaponModel);
			}else
			{
				MainUI.manager.ShowWeaponInfo();

				if(currentWeaponType == 0)
				{
					weaponPictureInfo.sprite = revolverPictures[currentWeaponModel];
					weaponNameInfo.text = LanguageDictionary.GetTranslation("Revolver");
					weaponPowerInfo.text = "1";
					weaponRangeInfo.text = "4";
                    // Caches the price read by PurchaseWeaponCurrency; the CharDetails arrays are
                    // indexed by model, like the picture arrays.
                    currentWeaponPrice = CharDetails.revolverPrices[currentWeaponModel];
                    currentWeaponIAPPrice = IAPmanager.RevolverPrice(currentWeaponModel);
				}
				else if(currentWeaponType == 1)
				{
					weaponPictureInfo.sprite = shotgunPictures[currentWeaponModel];
					weaponNameInfo.text = LanguageDictionary.GetTranslation("Shotgun");
                    weaponPowerInfo.text = "2";
					weaponRangeInfo.text = "3";
                    

                    currentWeaponPrice = CharDetails.shotgunPrices[currentWeaponModel];
                    currentWeaponIAPPrice = IAPmanager.ShotgunPrice(currentWeaponModel);
                }
                else if(currentWeaponType == 2)
				{
					weaponPictureInfo.sprite = meeleePictures[currentWeaponModel];

                    string gunName = LanguageDictionary.GetTranslation("Meelee");

                    // Melee names depend on the model (0–3); any other model keeps the generic
                    // "Meelee" translation.
                    if (currentWeaponModel == 0) { gunName = LanguageDictionary.GetTranslation("Machete"); }
                    if (currentWeaponModel == 1) { gunName = LanguageDictionary.GetTranslation("Butcher Knife"); }
                    if (currentWeaponModel == 2) { gunName = LanguageDictionary.GetTranslation("Hammer"); }
                    if (currentWeaponModel == 3) { gunName = LanguageDictionary.GetTranslation("Pickaxe"); }


                    weaponNameInfo.text = gunName;
					weaponPowerInfo.text = "2";
					weaponRangeInfo.text = "1";

                    currentWeaponPrice = CharDetails.meeleePrices[currentWeaponModel];
                    currentWeaponIAPPrice = IAPmanager.MeeleePrice(currentWeaponModel);
                }

                weaponCurrencyPrice.text = currentWeaponPrice.ToString();
                weaponIAPPrice.text = currentWeaponIAPPrice.ToString();
            }
		}
	}
	
	/// <summary>
	/// Upgrade counterpart of SelectOrPurchaseWeapon: it equips an owned upgrade via ChooseUpgrade,
	/// otherwise it opens the upgrade panel and fills in the name and both prices.
	/// </summary>
	public void SelectOrPurchaseUpgrade ()
	{
		if(!Game.manager.hasStarted)
		{
			if(isUpgradeAvailable(currentUpgrade))
			{
				ChooseUpgrade(currentUpgrade);
			}else
			{
				string upgradeName = "";

				MainUI.manager.ShowUpgradeInfo();
				// All four info objects are hidden first so only the one for currentUpgrade shows;
				// a number outside 1–4 shows none.
				UpgradeInfo1.SetActive(false);
				UpgradeInfo2.SetActive(false);
				UpgradeInfo3.SetActive(false);
				UpgradeInfo4.SetActive(false);
				
				if(currentUpgrade == 1)
				{
					upgradeName = LanguageDictionary.GetTranslation("Dual Guns");
					UpgradeInfo1.SetActive(true);
				}
				else if (currentUpgrade == 2)
				{
					upgradeName = LanguageDictionary.GetTranslation("Sight");
					UpgradeInfo2.SetActive(true);
				}
				else if (currentUpgrade == 3)
				{
					upgradeName = LanguageDictionary.GetTranslation("Power Bullet");
					UpgradeInfo3.SetActive(true);
				}
                else if (currentUpgrade == 4)
                {
                    upgradeName = LanguageDictionary.GetTranslation("Horse");
                    UpgradeInfo4.SetActive(true);
                }

                // Upgrades 1–3 map to price index upgrade minus one (3 reads upgradePrices[2]);
                // the horse uses the first horse price instead.
                if (currentUpgrade != 4)
                {
                    currentUpgradePrice = CharDetails.upgradePrices[currentUpgrade - 1];
                    upgradeCurrencyPrice.text = currentUpgradePrice.ToString();
                    upgradeIAPPrice.text = IAPmanager.UpgradePrice(currentUpgrade - 1);
                }else
                {
                    currentUpgradePrice = CharDetails.horsePrices[0];
                    upgradeCurrencyPrice.text = currentUpgradePrice.ToString();
                    upgradeIAPPrice.text = IAPmanager.HorsePrice(0);
                }

                upgradeNameInfo.text = upgradeName;

			}
		}
	}
	

	/// <summary>
	/// Same pattern as PurchaseWeapon: the upgrade number is recorded on IAPmanager first, upgrades
	/// 1–3 buy upgrades[n-1], 4 buys the first horse product, and then the panel closes.
	/// </summary>
	public void PurchaseUpgrade ()
	{
		IAPmanager.upgradeNumber = currentUpgrade;

		if(currentUpgrade != 4)
		{
			IAPmanager.instance.Purchase(IAPmanager.upgrades[currentUpgrade-1]);
		}
        else
        { // Caso o upgrade seja o Cavalo, compra o cavalo
            IAPmanager.instance.Purchase(IAPmanager.horses[0]);
        }

		MainUI.manager.HideUpgradeInfo();
	}

	public void PurchaseUpgradeCurrency ()
	{
        // Uses currentUpgradePrice set by SelectOrPurchaseUpgrade; too small a balance does
        // nothing and leaves the panel open.
        if (Stats.manager.totalBankBalance >= currentUpgradePrice)
        {
            // Marks the upgrade unlocked before ChooseUpgrade. ChooseUpgrade's toggle still
            // applies, so if this number is already in "cu" it may be de-selected.
            PlayerPrefs.SetInt("u" + currentUpgrade, 5);
            ChooseUpgrade(currentUpgrade);
            upgradeSelector.GetComponent<WeaponSelector>().RefreshPosition();

            Debug.Log("Unlocked an upgrade with in-game currency for " + currentUpgradePrice);

            Stats.manager.ChangeBalance(-currentUpgradePrice);
            Stats.manager.SaveMoney();                                  

            MainUI.manager.HideUpgradeInfo(); // Esconde janela de pergunta

            if (currentUpgrade == 4)
            { // Se for cavalo, gera o analytics
                // The horse also sets "h0" and logs purchase_horses in addition to the
                // purchase_upgrades event below.
                PlayerPrefs.SetInt("h0", 5);

                Analytics.CustomEvent("purchase_horses", new Dictionary<string, object>{ 
                				{ "currency", 1} 
			});
            }

            Analytics.CustomEvent("purchase_upgrades", new Dictionary<string, object>{ 
                				{ "currency", 1} 
			});


        }
    }


}
