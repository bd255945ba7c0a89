/*
 * Keeps the player's money: Start reads the balance from PlayerPrefs and shows it as "$" plus the
 * amount, and SpendMoney lowers it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bank : MonoBehaviour
{
    public static Bank manager;
    int bankBalance;
    private Text moneyCounter;

    private void Awake()
    {
        manager = this;
        moneyCounter = transform.GetChild(0).GetComponent<Text>();
    }

    private void Start()
    {
        // The stored value is the balance times standardSaveMultiplier, so it is divided back
        // here.
        bankBalance = PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier;
        moneyCounter.text = "$" + bankBalance;
    }

    public void SpendMoney(int value = 0)
    {
        this.bankBalance -= value;
        moneyCounter.text = "$" + bankBalance;
        // Works from the stored value, not bankBalance; a stored 791000 with value 500 writes
        // (1000 - 500) * 791 = 395500.
        int currentMoney = PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier;
        PlayerPrefs.SetInt(CharDetails.bankBalance, (currentMoney - value) * CharDetails.standardSaveMultiplier);
        Events.Increment("EVENT_MONEY_SPENT_ID", System.Convert.ToUInt32(value));
        gameObject.GetComponent<Animation>().Play();
        gameObject.GetComponent<AudioSource>().Play();
    }
}
