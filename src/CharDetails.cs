/*
 * Static tables shared across the game: character, weapon and upgrade data, attack sound names,
 * prices and PlayerPrefs key strings. Arrays indexed by character line up; names, charLockName and
 * isMale each hold 23 entries in the same order.
 */
using UnityEngine;

public class CharDetails : MonoBehaviour
{
    public int number;
    public static int reviveCost = 100;
    public static Color darkUI = new Color32(66, 66, 66, 255);
    public static Color lightUI = Color.white;
    /// <summary>
    /// 21 and 22 are the positions of dev01 and dev02 in charLockName, and of Walter and Ignacio in
    /// names.
    /// </summary>
    public static int[] devNumber = {21, 22};
	public static string revolverAttack = "pistol01",
		revolverRicochet = "ricochet",
		revolverHit = null;
	public static string shotgunAttack = "shotgun01",
		shotgunRicochet = "ricochet",
		shotgunHit = null;
	public static string meeleeAttack = "butcherSwing",
		meeleeRicochet = "ricochetBladeMelee",
		meeleeHit = "stab";
	public static string macheteAttack = "macheteSwing";
	public static string hammerAttack = "butcherSwing",
		hammerRicochet = "hammerRicochet",
		hammerHit = "hammerSlam";

	public static string[] names =
	{
		"Sheriff",
		"Machete",
		"Katie",
		"Butcher",
		"Tomahawk",
		"Gunslinger Jr",
		"Cowboy",
		"Cowgirl",
		"Chief",
		"Gunslingirl",
		"Blacksmith",
		"Miner",
		"Rayen",
		"Vigilant",
		"Black Widow",
		"Ranger",
		"Gunslinger",
		"Priest",
		"Red Neck",
		"Susan",
		"Betty",
		"Walter",
		"Ignacio"
	};
    public static string[] charLockName =
	{
		"char01",
		"char02",
		"char03",
		"char04",
		"char05",
		"char06",
		"char07",
		"char08",
		"char09",
		"char10",
		"char11",
		"char12",
		"char13",
		"char14",
		"char15",
		"char16",
		"char17",
		"char18",
		"char19",
		"char20",
		"char21",
		"dev01",
		"dev02"
	};
    public static bool[] isMale =
	{
		true,
		true,
		false,
		true,
		true,
		true,
		true,
		false,
		true,
		false,
		true,
		true,
		false,
		false,
		false,
		true,
		true,
		true,
		true,
		false,
		false,
		true,
		true
	};
    /// <summary>
    /// Twelve lock names in three groups of four: w0x, w1x and w2x.
    /// </summary>
    public static string[] weaponLockName =
	{
		"w00",
		"w01",
		"w02",
		"w03",
		"w10",
		"w11",
		"w12",
		"w13",
		"w20",
		"w21",
		"w22",
		"w23"
	};
    public static string[] upgradeLockName =
	{
		"u00",
		"u01",
		"u02",
		"u03"
	};
    /// <summary>
    /// 21 prices, one per charNN entry; the dev characters at 21 and 22 have none.
    /// </summary>
    public static int[] characterPrices =
	{
		500,
		1000,
		500,
		1000,
		2250,
		1500,
		500,
		1500,
		1500,
		1500,
		1000,
		1000,
		500,
		500,
		1000,
		500,
		1500,
		1500,
		1000,
		500,
		500
	};
    public static int promoPrice = 500;
    public static int[] revolverPrices =
	{
		0,
		500,
		1500,
		2000
	};
    public static int[] shotgunPrices =
	{
		1500,
		2000,
		2500,
		3000
	};
    public static int[] meeleePrices =
	{
		500,
		500,
		500,
		600,
		500
	};
    public static int[] upgradePrices =
	{
		1250,
		1500,
		2000,
		2000
	};
    public static int[] horsePrices =
	{
		2000,
		2000,
		2000,
		2000
	};
    public static int[] promoHorsePrices =
	{
		1500,
		1500,
		1500,
		1500
	};
    /// <summary>
    /// Bank uses this as the PlayerPrefs key for the balance and stores the amount times
    /// standardSaveMultiplier.
    /// </summary>
    public static string bankBalance = "1952";
    public static string bestLevel = "35198";
    public static string killedBandits = "38159";
    public static int standardSaveMultiplier = 791;
    public static string checkpointLevel = "15912";
    public static int checkpointSaveMultiplier = 2315;
}
