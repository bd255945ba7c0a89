using UnityEngine;
using Heyzap;

public class GoldChest : MonoBehaviour
{
	void Start()
	{
		// If there's an ad for the video and the player didn't open the chest yet today
		if(HZIncentivizedAd.IsAvailable() && Game.manager.didOpenChest == false)
		{
			Level.manager.goldChest = transform;
			Stats.manager.goldChestAvailable = true;
		}
		else
		{
			// Without a chest, the tile goes back to the free pool and the object hides.
			Level.manager.freeTiles.Add(transform.position);
			gameObject.SetActive(false);
		}
	}
}
