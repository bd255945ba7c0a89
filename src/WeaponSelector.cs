/*
 * UI highlight that moves onto the currently chosen weapon or upgrade slot by reading the
 * selection keys from PlayerPrefs. It refreshes itself in OnEnable, and Weapons calls
 * RefreshPosition after each choice. HideSelector only disables the image until the next refresh
 * re-enables it.
 */
using UnityEngine;

public class WeaponSelector : MonoBehaviour {

    public bool upgradeSelector;
    public bool weaponSelector;

    /// <summary>
    /// Slot transforms: "cwm" indexes the weapon arrays and "cu" minus one indexes upgrades, so
    /// each array needs an entry for every saved index.
    /// </summary>
    public Transform[] upgrades = new Transform[4];
    public Transform[] revolvers = new Transform[4];
    public Transform[] shotguns = new Transform[4];
    public Transform[] meelee = new Transform[4];

    void OnEnable ()
    {
        RefreshPosition();
    }

	

    public void RefreshPosition()
    {
        this.GetComponent<UnityEngine.UI.Image>().enabled = true;
        if (weaponSelector)
        {
            int weaponType = PlayerPrefs.GetInt("cw");
            int weaponModel = PlayerPrefs.GetInt("cwm");

            // Types 0, 1 and 2 use revolvers, shotguns and meelee; any other type leaves the
            // position unchanged. Example: "cw" 1 and "cwm" 2 moves to shotguns[2].
            if (weaponType == 0) { this.transform.position = revolvers[weaponModel].position; }
            if (weaponType == 1) { this.transform.position = shotguns[weaponModel].position; }
            if (weaponType == 2) { this.transform.position = meelee[weaponModel].position; }
        }

        if (upgradeSelector)
        {
            int upgradeNumber = PlayerPrefs.GetInt("cu"); 
            // Upgrade numbers start at 1, so "cu" 3 selects upgrades[2]. A value of 0 means none
            // and shrinks the highlight to zero scale rather than disabling it.
            if (upgradeNumber > 0)
            {
                this.transform.localScale = Vector3.one;
                this.transform.position = upgrades[upgradeNumber - 1].position;
                
            }
            else
            {
                this.transform.localScale = Vector3.zero;

            }
        }
    }

    public void HideSelector()
    {
        this.GetComponent<UnityEngine.UI.Image>().enabled = false;
    }
}
