/*
 * Shows a timed bank gift: a pickup trigger when one is due, otherwise a countdown. PlayerPrefs
 * keep the state: "gl" is the gift level, "lts" the binary time of the last pickup, and "hfg"
 * stays zero until the first gift is taken. Update counts down from "lts" while the timer is
 * visible. TakeGift pays out, stores the new time and level, returns to the timer and may schedule
 * a notification for the next wait.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class Gift : MonoBehaviour
{
	/// <summary>
	/// These four are taken from children 0, 1 and 2 in Awake: the mesh with its Animator, the
	/// pickup trigger, and the countdown text.
	/// </summary>
	GameObject mesh;
	Animator anim;
	GameObject giftTrigger;
	GameObject giftTimer;
	TextMesh giftTimerText;

	DateTime currentDate, oldDate;

	int giftLevel;
	int giftHoursInterval = 6;
	int giftMinutesInterval = 6;

	DateTime nextGiftTime;
	TimeSpan nextNotificationTime;

	int prize = 100;
	
	void Awake()
	{
		mesh = transform.GetChild(0).gameObject;
		anim = mesh.GetComponent<Animator>();
		giftTrigger = transform.GetChild(1).gameObject;
		giftTimer = transform.GetChild(2).gameObject;
		giftTimerText = giftTimer.GetComponent<TextMesh>();
	}

	void Start() 
	{
		SetGiftInterval();

		if (PlayerPrefs.GetInt("hfg") == 0)
		{
			ShowGiftTrigger();
			Debug.Log("First bank gift");
		}
		else if (Game.manager.isGiftAvailable())
		{
			ShowGiftTrigger();
		}
		else
		{
			HideGiftTrigger();
		}
	}

	/// <summary>
	/// Levels 0 and 1 keep the field defaults; level 2 sets 30 minutes, 3 one hour, 4 three hours,
	/// and 5 and up six hours. Levels 1 and 2 read the minutes field and all other levels the hours
	/// field, so level 1 waits 6 minutes and level 0 six hours.
	/// </summary>
	void SetGiftInterval()
	{
		giftLevel = PlayerPrefs.GetInt("gl");

		if (giftLevel == 2)
			giftMinutesInterval = 30;
		else if (giftLevel == 3)
			giftHoursInterval = 1;
		else if (giftLevel == 4)
			giftHoursInterval = 3;
		else if (giftLevel >= 5)
			giftHoursInterval = 6;
	}

	void Update()
	{
		// The countdown runs only while the timer is shown, and ShowGiftTrigger hides it.
		if (giftTimer.activeSelf)
		{
			// Getting the current date and time 
			DateTime currentDate = System.DateTime.Now;

			// Getting the last gift time from the PlayerPrefs
			long lastGiftBinary = Convert.ToInt64(PlayerPrefs.GetString("lts"));
			DateTime oldDate = DateTime.FromBinary(lastGiftBinary);

			// Setting the timer
			if (giftLevel == 1)
				nextGiftTime = oldDate.AddMinutes(giftMinutesInterval);
			else if (giftLevel == 2)
				nextGiftTime = oldDate.AddMinutes(giftMinutesInterval);
			else
				nextGiftTime = oldDate.AddHours(giftHoursInterval);
			// For example, at level 2 with the last gift at 12:00 and the time now 12:10, the text
			// shows 0:20:00.
			TimeSpan diff = nextGiftTime - currentDate;		
			giftTimerText.text = string.Format("{0:D1}:{1:D2}:{2:D2}", diff.Hours, diff.Minutes, diff.Seconds);	

			// Time to show the gift
			if (diff <= TimeSpan.Zero)
			{
				ShowGiftTrigger();
			}
		}
	}

	TimeSpan timePassed()
	{
		currentDate = System.DateTime.Now;

		// Getting the last gift time from the PlayerPrefs
		long lastGiftBinary = Convert.ToInt64(PlayerPrefs.GetString("lts"));
		DateTime oldDate = DateTime.FromBinary(lastGiftBinary);

		return currentDate.Subtract(oldDate);
	}

	void ShowGiftTrigger()
	{
		anim.SetTrigger("full");
		// Level.manager.gift holds the trigger while the gift is up, and HideGiftTrigger sets it
		// back to null.
		Level.manager.gift = giftTrigger.transform;
		giftTrigger.SetActive(true);
		giftTimer.SetActive(false);
	}

	void HideGiftTrigger()
	{
		Level.manager.gift = null;

		SetGiftInterval();

		giftTrigger.SetActive(false);
		giftTimer.SetActive(true);
	}

	public void TakeGift()
	{
		// Level 0 pays 400 when the balance is 50 or less and 300 otherwise. Other levels pay 75
		// to 124, because the integer Random.Range excludes its upper bound.
		if (giftLevel == 0)	// Tease the player
		{
			if (Stats.manager.totalBankBalance <= 50) 	// If it's the beginning of the game
				prize = 400;
			else
				prize = 300;
		}
		else
			prize = UnityEngine.Random.Range(75, 125);

		// Displaying the prize in the reward panel
		MainUI.manager.giftRewardText.text = "+ $" + prize.ToString();
		MainUI.manager.giftReward.GetComponent<Animation>().Play();

		anim.SetTrigger("open");

		// Changing the player's balance
		Stats.manager.ChangeBalance(prize);
		Stats.manager.SaveStats();
		Stats.manager.bankGiftTaken = true;

		// Marking the last time the player got a gift
		PlayerPrefs.SetString("lts", DateTime.Now.ToBinary().ToString());

		// New gift interval
		int newGiftHours = UnityEngine.Random.Range(93, 157);
		// Start only tests this value against zero, so any value from 93 to 156 marks the first
		// gift as taken.
		PlayerPrefs.SetInt("hfg", newGiftHours);

		// Set next level of gift
		PlayerPrefs.SetInt("gl", giftLevel + 1);

		// "gl" is already raised at this point, so the SetGiftInterval call inside reads the new
		// level. Taking a level 1 gift therefore schedules a 30 minute notification.
		HideGiftTrigger();

		if (PlayerPrefs.GetInt("Notifications") == 0)
			SetNotification();
		else
			Debug.Log("<color=yellow>Notifications are disabled</color>");
	}

	void SetNotification()
	{
		NotificationManager.CancelAll();

		bool sound = true;
		Debug.Log("<color=yellow>Setting notification</color>");

		if (giftLevel == 1)
			nextNotificationTime = TimeSpan.FromMinutes(giftMinutesInterval);
		else if (giftLevel == 2)
			nextNotificationTime = TimeSpan.FromMinutes(giftMinutesInterval);
		else
		{
			nextNotificationTime = TimeSpan.FromHours(giftHoursInterval);

			// Long intervals set late in the evening are delivered silently
			if (giftHoursInterval > 5)
			{
				DateTime currentDate = System.DateTime.Now;
				// An hour above 19 means 20:00 onward. Vibration follows the same flag.
				if (currentDate.Hour > 19)
					sound = false;
			}
		}

		var notificationParams = new NotificationParams
			{
				Id = NotificationIdHandler.GetNotificationId(),
				Delay = nextNotificationTime,
				Title = LanguageDictionary.stringList["You got money in the bank!"],
				Message = LanguageDictionary.stringList["Tap to open Westy West"],
				Ticker = LanguageDictionary.stringList["You got money!"],
				Sound = sound,
				Vibrate = sound,
				Vibration = new int[] { 100, 100, 100, 100, 100, 100},
				Light = true,
				LightOnMs = 1000,
				LightOffMs = 1000,
				LightColor = Color.red,
				SmallIcon = NotificationIcon.Dollar,
				SmallIconColor = new Color(0f, 0.5f, 0f), // GREEN
			 LargeIcon = "app_icon",
			 Mode = NotificationExecuteMode.ExactAndAllowWhileIdle
			};

			NotificationManager.SendCustom(notificationParams);
	}
}
