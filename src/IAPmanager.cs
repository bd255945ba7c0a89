/*
 * Sells and grants in-game items through Unity IAP and records ownership in PlayerPrefs. Start
 * calls Initialize, which registers product IDs from the static ID arrays with the purchasing
 * builder. OnInitialized then stores the controller that Purchase, SetPrices and RestorePurchases
 * depend on. A completed store purchase reaches ProcessPurchase, which hands the product ID to
 * Unlock; PurchaseChar also calls Unlock directly for currency purchases. Unlock maps the ID back
 * to an array index, sets static flags, writes ownership keys, updates the selection screens and
 * the last level trigger, and then clears the flags, as OnPurchaseFailed also does. UnlockWeapons
 * and isCharacterPromo share one table of starter items per character.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
public class IAPmanager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake to the most recent instance. PurchaseChar reaches Unlock and UnlockWeapons
    /// through it, so it is null until some IAPmanager has awoken.
    /// </summary>
    public static IAPmanager instance;
    /// <summary>
    /// Both stay null until OnInitialized runs. IsInitialized requires both, and SetPrices reads
    /// products through the controller directly.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Prefix that turns a base ID into its promo product ID, e.g. "char05" becomes "promo_char05".
    /// Unlock accepts both forms.
    /// </summary>
    public static string promo = "promo_";
    /// <summary>
    /// An index in this array is the character number shared with SelectCharacter, CharDetails and
    /// UnlockWeapons, so entries must not be reordered.
    /// </summary>
    public static string[] characters = new string[21]
    {
        "char01", //0
        "char02", //1
        "char03", //2
        "char04", //3
        "char05", //4
        "char06", //5
        "char07", //6
        "char08", //7
        "char09", //8
        "char10", //9
        "char11", //10
        "char12", //11
        "char13", //12
        "char14", //13
        "char15", //14
        "char16", //15
        "char17", //16
        "char18", //17
        "char19", //18
        "char20", //19
        "char21" //20
    };

    /// <summary>
    /// Parallel arrays indexed like their ID arrays and filled by SetPrices with the store's
    /// localized price strings. Entries that SetPrices skips stay null.
    /// </summary>
    static string[] characterPrices = new string[characters.Length];
    static string[] promoCharacterPrices = new string[characters.Length];

    /// <summary>
    /// Revolver, shotgun and melee indexes become the model digit of the "w" ownership key, with
    /// weapon types 0, 1 and 2 respectively, as assigned in Unlock.
    /// </summary>
    public static string[] revolvers = new string[4]
    {
        "revolver01", //0
        "revolver02", //1
        "revolver03", //2
        "revolver04" //3
    };

    static string[] revolverPrices = new string[revolvers.Length];

    public static string[] shotguns = new string[4]
    {
        "shotgun01", //0
        "shotgun02", //1
        "shotgun03", //2
        "shotgun04" //3
    };

    static string[] shotgunPrices = new string[shotguns.Length];

    public static string[] meelee = new string[5]
    {
        "meelee01", //0
        "meelee02", //1
        "meelee03", //2
        "meelee04", //3
        "meelee05" //4
    };

    static string[] meeleePrices = new string[meelee.Length];

    /// <summary>
    /// The upgrade at index i is stored under "u" + (i + 1), so "upgrade04" becomes "u4", which
    /// this code treats as the horse upgrade.
    /// </summary>
    public static string[] upgrades = new string[4]
    {
        "upgrade01", //0
        "upgrade02", //1
        "upgrade03", //2
        "upgrade04" //3
    };

    static string[] upgradePrices = new string[upgrades.Length];

    /// <summary>
    /// The horse at index i is stored under "h" + i and is selected by writing i to "ch".
    /// </summary>
    public static string[] horses = new string[3]
    {
        "horse01", //0
        "horse02", //1
        "horse03"  //2
    };

    static string[] horsePrices = new string[horses.Length];
    static string[] promoHorsePrices = new string[horses.Length];

    public static string[] characterPacks = new string[1]
    {
        "dancerPack"
    };

    /// <summary>
    /// Set once SetPrices finishes. Because it is static, it outlives scene reloads, so later Start
    /// calls skip the delayed price read.
    /// </summary>
    public static bool gotPrices = false;
    /// <summary>
    /// Static purchase state shared across scenes. Callers set characterToPurchase before
    /// PurchaseCharacter. Unlock writes the is* flags and numbers while matching a product ID, then
    /// clears the flags at its end; OnPurchaseFailed clears them too.
    /// </summary>
    public static string characterToPurchase = null;
    public static bool isPromo = false;
    public static bool isCharacter = false;
    public static bool isWeapon = false;
    public static bool isUpgrade = false;
    public static bool isHorse = false;
    public static int weaponType = 0;
    public static int weaponModel = 0;
    public static int upgradeNumber = 0;
    public static int horseNumber = 0;

    void Awake()
    {
        // A later instance overwrites the reference rather than being rejected.
        instance = this;
    }

    void Start()
    {
        // Store setup is asynchronous, so the controller is not yet ready when Start returns.
        if (!IsInitialized())
        {
            Initialize();
        }
        if (!gotPrices)
        {
            // The one-second delay is the only wait before SetPrices reads from the controller
            // that OnInitialized sets.
            Invoke("SetPrices", 1f);
        }

        // Players who own upgrade 4 but neither horse 1 nor horse 2 are granted horse 0 and have
        // it selected through "ch".
        if (PlayerPrefs.GetInt("u4") == 5 && PlayerPrefs.GetInt("h1") == 0 && PlayerPrefs.GetInt("h2") == 0)
        {
            PlayerPrefs.SetInt("h0", 5);
            PlayerPrefs.SetInt("ch", 0);
        }
    }

    public void Initialize()
    {
        if (IsInitialized()) { return; }

        // Every product is declared NonConsumable, so each ID can be owned once and is eligible
        // for store restoration.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The character and revolver loops start at 1, so char01 and revolver01 are not
        // registered. The promo character loop below starts at 0 and does register promo_char01.
        if (characters.Length > 0) { for (int i = 1; i < characters.Length; i++) { builder.AddProduct(characters[i], ProductType.NonConsumable); } }
        if (revolvers.Length > 0) { for (int i = 1; i < revolvers.Length; i++) { builder.AddProduct(revolvers[i], ProductType.NonConsumable); } }
        if (shotguns.Length > 0) { for (int i = 0; i < shotguns.Length; i++) { builder.AddProduct(shotguns[i], ProductType.NonConsumable); } }
        if (meelee.Length > 0) { for (int i = 0; i < meelee.Length; i++) { builder.AddProduct(meelee[i], ProductType.NonConsumable); } }
        if (upgrades.Length > 0) { for (int i = 0; i < upgrades.Length; i++) { builder.AddProduct(upgrades[i], ProductType.NonConsumable); } }
        if (horses.Length > 0) { for (int i = 0; i < horses.Length; i++) { builder.AddProduct(horses[i], ProductType.NonConsumable); } }
        // Promo variants exist only for horses and characters. Each is built by prefixing promo to
        // a base ID.
        if (horses.Length > 0) { for (int i = 0; i < horses.Length; i++) { builder.AddProduct(promo + horses[i], ProductType.NonConsumable); } }
        if (characters.Length > 0) { for (int i = 0; i < characters.Length; i++) { builder.AddProduct(promo + characters[i], ProductType.NonConsumable); } }

        // Asynchronous: the outcome arrives later through OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Copies each product's localized price string into the parallel arrays by looking it up with
    /// WithID. Index 0 of characterPrices, revolverPrices and promoCharacterPrices is skipped and
    /// stays null. Every lookup goes through the controller that OnInitialized stores.
    /// </summary>
    public void SetPrices()
    {
        for (int i = 1; i < characterPrices.Length; i++)
        {
            characterPrices[i] = m_StoreController.products.WithID(characters[i]).metadata.localizedPriceString;
        }
        for (int i = 1; i < revolverPrices.Length; i++)
        {
            revolverPrices[i] = m_StoreController.products.WithID(revolvers[i]).metadata.localizedPriceString;
        }
        for (int i = 0; i < shotgunPrices.Length; i++)
        {
            shotgunPrices[i] = m_StoreController.products.WithID(shotguns[i]).metadata.localizedPriceString;
        }
        for (int i = 0; i < meeleePrices.Length; i++)
        {
            meeleePrices[i] = m_StoreController.products.WithID(meelee[i]).metadata.localizedPriceString;
        }
        for (int i = 0; i < upgradePrices.Length; i++)
        {
            upgradePrices[i] = m_StoreController.products.WithID(upgrades[i]).metadata.localizedPriceString;
        }
        for (int i = 0; i < horsePrices.Length; i++)
        {
            horsePrices[i] = m_StoreController.products.WithID(horses[i]).metadata.localizedPriceString;
        }
        for (int i = 0; i < promoHorsePrices.Length; i++)
        {
            promoHorsePrices[i] = m_StoreController.products.WithID(promo + horses[i]).metadata.localizedPriceString;
        }
        for (int i = 1; i < promoCharacterPrices.Length; i++)
        {
            promoCharacterPrices[i] = m_StoreController.products.WithID(promo + characters[i]).metadata.localizedPriceString;
        }
        gotPrices = true;
    }

    /// <summary>
    /// The static getters index straight into the arrays. They return null before SetPrices runs
    /// and throw for an out-of-range index, such as 21 for characters.
    /// </summary>
    public static string CharacterPrice(int characterNumber)
    {
        return characterPrices[characterNumber];
    }
    public static string PromoCharacterPrice(int characterNumber)
    {
        return promoCharacterPrices[characterNumber];
    }
    public static string RevolverPrice(int revolverModel)
    {
        return revolverPrices[revolverModel];
    }
    public static string ShotgunPrice(int shotgunModel)
    {
        return shotgunPrices[shotgunModel];
    }
    public static string MeeleePrice(int meeleeModel)
    {
        return meeleePrices[meeleeModel];
    }
    public static string UpgradePrice(int upgradeNumber)
    {
        return upgradePrices[upgradeNumber];
    }
    public static string HorsePrice(int horseNumber)
    {
        return horsePrices[horseNumber];
    }
    public static string PromoHorsePrice(int horseNumber)
    {
        return promoHorsePrices[horseNumber];
    }

    public string purchaseId;

    public void PurchaseCharacter() // IAP
    {
        // characterToPurchase must hold a full product ID, in base or promo form, before this
        // call.
        purchaseId = characterToPurchase;
        Purchase(characterToPurchase);
    }

    /// <summary>
    /// Starts an asynchronous store purchase only when the store is initialized and the product
    /// exists and is available; otherwise it only logs. The result returns through ProcessPurchase
    /// or OnPurchaseFailed.
    /// </summary>
    public void Purchase(string productId) // IAP
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only Apple players get an explicit restore. Restored products are delivered again
        // through ProcessPurchase, which runs Unlock for each one.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Storing both references is what makes IsInitialized true and unblocks Purchase,
        // RestorePurchases and SetPrices.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs. The controller stays null, so Purchase and RestorePurchases keep reporting
        // that the store is not initialized.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Unlock receives the raw ID, promo prefix included, and resolves it itself.
            Unlock(args.purchasedProduct.definition.id);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the transaction is finished, so it is not delivered again on a
        // later launch.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Clears the static flags so a failed purchase cannot carry its category into the next
        // Unlock.
        isPromo = false;
        isCharacter = false;
        isWeapon = false;
        isUpgrade = false;
        isHorse = false;
    }

    int startedGames; // IAP

    public void Unlock(string productId) // IAP
    {
        // Read once per call. When "started_games" is 0, ownership keys are still written, but
        // selection, equipping and category purchase events are skipped.
        startedGames = PlayerPrefs.GetInt("started_games");

        // isPromo only affects this log line; promo and base IDs unlock the same item.
        if (isPromo) { Debug.Log("<color:red>Purchasing for a special price!</color>"); }
        
        //CHARACTERS
        int characderNumber = SelectCharacter.selectedCharacter;
        // An ID in either form rewrites productId to the base ID and records its index, e.g.
        // "promo_char05" becomes "char05" with characderNumber 4. Later loops compare against the
        // rewritten ID. With no match, characderNumber keeps the selected character.
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i] == productId || promo + characters[i] == productId)
            {
                productId = characters[i];
                isCharacter = true;
                characderNumber = i;
            }
        }

        //WEAPONS
        for (int i = 0; i < revolvers.Length; i++)
        {
            // Weapon type follows the array: revolvers 0, shotguns 1, melee 2. For example,
            // "shotgun03" gives type 1 and model 2, stored below as "w12".
            if (revolvers[i] == productId)
            {
                isWeapon = true;
                weaponType = 0;
                weaponModel = i;
            }
        }
        for (int i = 0; i < shotguns.Length; i++)
        {
            if (shotguns[i] == productId)
            {
                isWeapon = true;
                weaponType = 1;
                weaponModel = i;
            }
        }
        for (int i = 0; i < meelee.Length; i++)
        {
            if (meelee[i] == productId)
            {
                isWeapon = true;
                weaponType = 2;
                weaponModel = i;
            }
        }


        //UPGRADES
        for (int i = 0; i < upgrades.Length; i++)
        {
            if (upgrades[i] == productId)
            {
                isUpgrade = true;
                // Stored one-based, so "upgrade01" gives upgradeNumber 1 and key "u1".
                upgradeNumber = i+1;
            }
        }

        //HORSES
        for (int i = 0; i < horses.Length; i++)
        {
            // Promo and base horse IDs resolve to the same index, e.g. "promo_horse02" gives
            // horseNumber 1 and key "h1".
            if (horses[i] == productId || promo + horses[i] == productId)
            {
                isHorse = true;
                horseNumber = i;
            }
        }

        
        //INDICATING PURCHASES
        if (isCharacter)
        {
            // Characters are marked owned with 1 under their base ID, while the other categories
            // use 5. PurchaseTrigger checks characters for a nonzero value accordingly.
            PlayerPrefs.SetInt(productId, 1);
            if (startedGames > 0)
            {
                // The selection screen may not be loaded; its checks are skipped when its manager
                // is null.
                if (SelectCharacter.manager != null)
                {
                    SelectCharacter.manager.SelectThis(characderNumber);
                    SelectCharacter.manager.characterChecks[characderNumber].SetActive(true);
                }
                GameEvents.CharacterPurchased();
                Debug.Log("Character purchased: " + productId);
            }

			// UNLOCK WEAPONS
            UnlockWeapons(characderNumber);

			// ANALYTICS
			Dictionary<string, object> parameters0 = new Dictionary<string, object>();
			parameters0.Add("real_money", 1);
			Analytics.CustomEvent("purchase_characters",parameters0);

			// Grants the achievement whenever characters 5, 9 and 16 are all owned. The check runs
			// on every character unlock, including those after the set is complete.
			if (PlayerPrefs.GetInt(characters[5]) == 1 && PlayerPrefs.GetInt(characters[9]) == 1 && PlayerPrefs.GetInt(characters[16]) == 1)
			{
				Achievements.Unlock ("ACHIEVEMENT_ID_PLACEHOLDER", "Gunslinger family", 100); // Gunslinger family
			}
		}

        if (isWeapon)
        {
            // The ownership key joins the type and model digits, e.g. type 2 and model 3 give
            // "w23".
            PlayerPrefs.SetInt("w" + weaponType + weaponModel, 5);
            if (startedGames > 0)
            {
                GameEvents.WeaponPurchased();
                if (Weapons.manager != null)
                {
                    // Equips the purchased type, then the model, when the weapon screen exists.
                    Weapons.manager.ChooseWeaponType(weaponType);
                    Weapons.manager.ChooseWeaponModel(weaponModel);
                }
            }
            Debug.Log("Weapon purchased: " + productId);

			// ANALYTICS
			Dictionary<string, object> parameters0a = new Dictionary<string, object>();
			parameters0a.Add("real_money", 1);
			Analytics.CustomEvent("purchase_weapons",parameters0a);

        }
        if (isUpgrade)
        {
            PlayerPrefs.SetInt("u" + upgradeNumber, 5);

            // Upgrade 4 also grants horse 0. Selecting that horse through "ch" happens only once
            // games have started.
            if (upgradeNumber == 4) // HORSE
            {
                PlayerPrefs.SetInt("h0", 5);
            }
            if (startedGames > 0)
            {
                if (upgradeNumber == 4) // HORSE
                {
                    PlayerPrefs.SetInt("ch", 0);
                }
                GameEvents.UpgradePurchased();
            }
            Debug.Log("Upgrade purchased: " + productId);

			// ANALYTICS
			Dictionary<string, object> parameters0b = new Dictionary<string, object>();
			parameters0b.Add("real_money", 1);
			Analytics.CustomEvent("purchase_upgrades",parameters0b);

        }

        if (isHorse)
        {
            // Buying any horse also grants upgrade 4 and marks that horse owned.
            PlayerPrefs.SetInt("u4", 5);
            PlayerPrefs.SetInt("h" + horseNumber, 5);
            // CHANGE HORSE
            if (startedGames > 0)
            {
                // Selects the new horse and equips upgrade 4 on the weapon screen if it is
                // present.
                PlayerPrefs.SetInt("ch", horseNumber);
                GameEvents.UpgradePurchased();
                if (Weapons.manager != null)
                {
                    Weapons.manager.ChooseUpgrade(4);
                }
            }
            Debug.Log("Horse purchased: " + productId);

			// ANALYTICS
			Dictionary<string, object> parameters0c = new Dictionary<string, object>();
			parameters0c.Add("real_money", 1);
			Analytics.CustomEvent("purchase_horses",parameters0c);

        }

        // lastPurchaseTrigger is the trigger child most recently examined by
        // PurchaseTrigger.isUnlocked. A bought character hides it and removes it from triggerList;
        // any other purchase only greys it, as an already-owned trigger looks.
        if (Level.manager != null)
        {
            if (Level.manager.lastPurchaseTrigger != null)
            {
                if (isCharacter)
                {
                    Level.manager.lastPurchaseTrigger.SetActive(false);
                    Level.manager.triggerList.Remove(Level.manager.lastPurchaseTrigger.transform);
                }
                else
                {
                    Level.manager.lastPurchaseTrigger.GetComponent<SpriteRenderer>().color = Color.grey;
                }
            }
        }

        // Resetting every flag is required: they are static, and a stale isWeapon or isHorse would
        // grant that category again on the next Unlock.
        GameEvents.ProductPurchased();
        isPromo = false;
        isCharacter = false;
        isWeapon = false;
        isUpgrade = false;
        isHorse = false;
    }
    /// <summary>
    /// Grants the starter item tied to a character number. Once games have started, it equips the
    /// item by writing its weapon type and model to "cw" and "cwm", or its upgrade to "cu". The
    /// pair matches the ownership key, e.g. character 10 gets "w22" with cw 2 and cwm 2.
    /// isCharacterPromo reads the same keys, so the two tables must change together.
    /// </summary>
    public void UnlockWeapons(int selectedChar) // IAP
    {
        Debug.Log("Unlocking character default weapons");
        if (selectedChar == 1)
        {
            PlayerPrefs.SetInt("w20", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 2);
                PlayerPrefs.SetInt("cwm", 0);
            }
        }
        if (selectedChar == 3)
        {
            PlayerPrefs.SetInt("w21", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 2);
                PlayerPrefs.SetInt("cwm", 1);
            }
        }
        if (selectedChar == 10)
        {
            PlayerPrefs.SetInt("w22", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 2);
                PlayerPrefs.SetInt("cwm", 2);
            }
        }
        if (selectedChar == 11)
        {
            PlayerPrefs.SetInt("w23", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 2);
                PlayerPrefs.SetInt("cwm", 3);
            }
        }
        // Characters 14 and 18 share melee model 4.
        if (selectedChar == 18 || selectedChar == 14)
        {
            PlayerPrefs.SetInt("w24", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 2);
                PlayerPrefs.SetInt("cwm", 4);
            }
        }
        // Character 4 gets upgrade 4 plus horse 0, and equips weapon type 0 model 0 with upgrade
        // 4.
        if (selectedChar == 4)
        {
            PlayerPrefs.SetInt("u4", 5);
            PlayerPrefs.SetInt("h0", 5); //starter horse
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 0); 
                PlayerPrefs.SetInt("cwm", 0);
                PlayerPrefs.SetInt("cu", 4);
            }
        }
        switch (selectedChar)
        {
            // Characters 5, 9 and 16 get upgrade 1.
            case 5: case 9: case 16: //drake, belle, jj
                PlayerPrefs.SetInt("u1", 5);
                if (startedGames > 0)
                {
                    PlayerPrefs.SetInt("cw", 0);
                    PlayerPrefs.SetInt("cwm", 0);
                    PlayerPrefs.SetInt("cu", 1);
                }
                break;
        }
        // Characters 7, 8 and 17 get shotgun model 0.
        if (selectedChar == 7 || selectedChar == 8 || selectedChar == 17)
        {
            PlayerPrefs.SetInt("w10", 5);
            if (startedGames > 0)
            {
                PlayerPrefs.SetInt("cw", 1);
                PlayerPrefs.SetInt("cwm", 0);
            }
        }
        Debug.Log("Retrieving character weapons");
    }

    /// <summary>
    /// Returns true when the character's starter item, as granted by UnlockWeapons, is already
    /// owned; PurchaseChar then charges the promo price. Characters 5, 9, 16 and 7, 8, 17 return
    /// from their own branch either way, and for 7, 8 and 17 owning any shotgun model 0 to 3
    /// counts. Characters without a branch, including 14 and 18, get false. Example: character 3
    /// with "w21" equal to 5 returns true.
    /// </summary>
    public static bool isCharacterPromo(int selectedCharacter) //iap
    {
        if (selectedCharacter == 1 && PlayerPrefs.GetInt("w20") == 5)
        {
            return true;
        }
        if (selectedCharacter == 3 && PlayerPrefs.GetInt("w21") == 5)
        {
            return true;
        }
        if (selectedCharacter == 4 && PlayerPrefs.GetInt("u4") == 5)
        {
            return true;
        }
        switch (selectedCharacter)
        {
            case 5: case 9: case 16:
                if (PlayerPrefs.GetInt("u1") == 5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
        }
        if (selectedCharacter == 7 || selectedCharacter == 8 || selectedCharacter == 17)
        {
            if (PlayerPrefs.GetInt("w10") == 5 || PlayerPrefs.GetInt("w11") == 5 || PlayerPrefs.GetInt("w12") == 5 || PlayerPrefs.GetInt("w13") == 5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (selectedCharacter == 10 && PlayerPrefs.GetInt("w22") == 5)
        {
            return true;
        }
        if (selectedCharacter == 11 && PlayerPrefs.GetInt("w23") == 5)
        {
            return true;
        }
        return false; 
    }
}
