// The start's scene list (build order = index) and the small scenes built here: the character
// screen, and the deals and gift screens that only lead back to the game.
using UnityEngine;
using UnityEngine.UI;
using StandIn;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("gameplay", Gameplay.Build);
		Host.RegisterScene("characters", Characters);
		Host.RegisterScene("deals", Back);
		Host.RegisterScene("gift", Back);
	}

	// Every clip name that src plays through Audio.manager, random variants included.
	public static readonly string[] clips = {
		"pageTurn", "horseSnort", "woodHit", "snakeRattle", "snakeAttack", "shotgunReload", "revolverReload",
		"kick", "coins", "box", "bucket", "bomb", "cactus", "knife", "alert", "paperRip", "pianoFall",
		"mexicanFall", "mexicanSecondChance", "meeleeSelect", "copsTime", "frogs", "coyoteNight",
		"suspenseSimple02", "saloonTheme", "duelTheme", "pistol01", "pistol02", "enemyPistol", "shotgun01", "butcherSwing",
		"macheteSwing", "stab", "hammerSlam", "hammerRicochet", "ricochetBladeMelee",
		"ricochet00", "ricochet01", "ricochet02", "ricochet03", "ricochet04",
		"fart01", "fart02", "fart03", "horse01", "horse02", "manHit01", "manHit02", "manHit03", "manHit04",
		"death01", "death02", "death03", "death04", "death05", "scared01", "scared02", "scared03", "scared04",
		"wScared01", "wScared02", "wDeath01", "coyoteAlert", "coyotePreAttack", "coyoteDeath", "cow01",
		"chicken01", "chicken02", "chickenDeath", "bearTrap", "eagle" };

	// Audio with one child AudioSource per clip name (Audio gathers its children in Awake).
	public static Audio MakeAudio(Transform parent = null)
	{
		GameObject go = Builder.Make("Audio", parent);
		foreach (string clip in clips) Builder.Add<AudioSource>(Builder.Make(clip, go.transform));
		Audio audio = Builder.Add<Audio>(go);
		Builder.Fill(audio);
		return audio;
	}

	// The back button, which Escape presses too.
	static void Back()
	{
		Button back = Builder.MakeButton("btBackScene", Builder.Make("Canvas").transform);
		Builder.Wire(back, Builder.Add<BackScene>(back.gameObject), "BackTo");
	}

	// The character screen: SelectCharacter's children are the 21 slots (child 0 of each its
	// check mark); the models sit apart, one per character, hidden until chosen.
	static void Characters()
	{
		MakeAudio();
		IAPmanager store = Builder.Add<IAPmanager>(Builder.Make("IAPmanager"));
		Back();

		GameObject canvas = Builder.Make("Canvas");
		GameObject bank = Builder.Make("Bank", canvas.transform);
		Builder.Add<Text>(Builder.Make("moneyCounter", bank.transform));
		Builder.Add<Animation>(bank);
		Builder.Add<AudioSource>(bank);
		Builder.Add<Bank>(bank);

		GameObject models = Builder.Make("characterModels");
		GameObject slots = Builder.Make("SelectCharacter", canvas.transform);
		for (int i = 0; i < CharDetails.characterPrices.Length; i++)
		{
			Builder.Model(CharDetails.names[i], models.transform).SetActive(false);
			Transform slot = Builder.MakeButton("slot" + (i + 1), slots.transform).transform;
			slot.localPosition = new Vector3(i % 3, -(i / 3), 0);
			Builder.Make("check", slot).SetActive(false);
		}
		SelectCharacter select = Builder.Add<SelectCharacter>(slots);
		select.characterModels = models.transform;
		for (int i = 0; i < slots.transform.childCount; i++)
			Builder.Wire(slots.transform.GetChild(i).GetComponent<Button>(), select, "SelectThis", i);
		select.randomButton = Builder.MakeButton("btRandom", canvas.transform, select, "RandomChar").transform;

		Button start = Builder.MakeButton("startButton", canvas.transform);
		Builder.Wire(start, Builder.Add<SetCharacter>(start.gameObject), "SetCurrent");
		select.startButton = start.gameObject;
		// The prices show on the purchase buttons, hidden with them: gold, or the store.
		GameObject purchase = Builder.Make("purchaseButtons", canvas.transform);
		PurchaseChar withGold = Builder.Add<PurchaseChar>(purchase);
		Builder.Fill(withGold);
		select.purchaseButtons = purchase;
		Transform money = Builder.MakeButton("btBuyMoney", purchase.transform, store, "PurchaseCharacter").transform;
		Transform gold = Builder.MakeButton("btBuyCurrency", purchase.transform, withGold, "Purchase").transform;
		select.characterPrice = Builder.Add<Text>(Builder.Make("characterPrice", money));
		select.characterGoldPrice = Builder.Add<Text>(Builder.Make("characterGoldPrice", gold));
		// Page buttons: the scene opens on page one, so only "next" shows.
		select.btNext = Builder.MakeButton("btNext", canvas.transform, select, "ChangePage").gameObject;
		select.btBack = Builder.MakeButton("btBack", canvas.transform, select, "ChangePage").gameObject;
		select.btBack.SetActive(false);
		Builder.Fill(select, canvas.transform);
	}
}
