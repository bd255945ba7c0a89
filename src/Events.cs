/*
 * Gives each Play Games event counter a named string id, and sends each increment for one of those
 * ids straight to the platform's event client.
 */
using GooglePlayGames;

/// <summary>
/// Play Games event counters. The ids are placeholders, to be replaced by the console's ids.
/// </summary>
public static class Events {

	/// <summary>
	/// These are const, so every caller compiles the string into itself; after editing a value,
	/// rebuild the code that uses it.
	/// </summary>
	public const string clearedLevels = "EVENT_CLEARED_LEVELS_ID";
	public const string currencySource = "EVENT_CURRENCY_SOURCE_ID";
	public const string currencySink = "EVENT_CURRENCY_SINK_ID";
	public const string destroyedBoxes = "EVENT_DESTROYED_BOXES_ID";
	public const string destroyedCactus = "EVENT_DESTROYED_CACTUS_ID";
	public const string dugNuggets = "EVENT_DUG_NUGGETS_ID";
	public const string explodedBarrels = "EVENT_EXPLODED_BARRELS_ID";
	public const string killedBandits = "EVENT_KILLED_BANDITS_ID";
	public const string killedBanditsRevolver = "EVENT_KILLED_BANDITS_REVOLVER_ID";
	public const string killedBanditsShotgun = "EVENT_KILLED_BANDITS_SHOTGUN_ID";
	public const string killedBanditsMeelee = "EVENT_KILLED_BANDITS_MEELEE_ID";
	public const string killedChicken = "EVENT_KILLED_CHICKEN_ID";
	public const string killedChickenMeelee = "EVENT_KILLED_CHICKEN_MEELEE_ID";
	public const string killedRats = "EVENT_KILLED_RATS_ID";
	public const string wantedPosters = "EVENT_WANTED_POSTERS_ID";
	public const string wonDuels = "EVENT_WON_DUELS_ID";

	/// <summary>
	/// The amount defaults to one, and being unsigned it can never lower a counter.
	/// </summary>
	public static void Increment (string eventId, uint amount = 1) {
		PlayGamesPlatform.Instance.Events.IncrementEvent(eventId, amount);
	}
}
