/*
 * Tracks hits on a nugget and swaps its child visuals as life falls, releasing its tile and
 * dropping loot when it breaks.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldNugget : MonoBehaviour
{
	int lifeCount = 6;

	public void TakeDamage(int damageAmount = 1)
	{
		lifeCount = lifeCount - damageAmount;

		// Stages match exact counts. With the default damage of 1, the visuals change at 4 and 2;
		// at 0, child 3 shows, loot drops, the counters rise and the position returns to the free
		// tiles.
		if (lifeCount == 6)
			transform.GetChild(0).gameObject.SetActive(true);
		else if(lifeCount == 4)
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
		}
		else if(lifeCount == 2)
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(true);
		}
		else if (lifeCount <= 0)
		{
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(false);
			transform.GetChild(3).gameObject.SetActive(true);
			Level.manager.DropLoot(transform.position, 2, 2);
			Achievements.Unlock("ACHIEVEMENT_ID_PLACEHOLDER");
			Stats.manager.dugNuggets ++;

			Events.Increment(Events.dugNuggets, 1);

			Level.manager.freeTiles.Add(transform.position);
			Level.manager.targetList.Remove(transform);
		}
	}
}
