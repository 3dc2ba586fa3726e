/*
 * Hides a weapon's lock overlay at startup once saved data marks that weapon unlocked.
 */
using UnityEngine;

public class UnlockWeapons : MonoBehaviour
{
    public GameObject select;
    public GameObject weaponMoney;

    void Start()
    {
        // Missing keys default to "locked"; only exact "Unlocked", stored under the parent's name,
        // passes.
        if (PlayerPrefs.GetString(this.transform.parent.gameObject.name, "locked") == "Unlocked")
        {
            GetComponent<UnityEngine.UI.Image>().enabled = false;
            select.GetComponent<UnityEngine.UI.Image>().enabled = true;
            weaponMoney.SetActive(false);
            Destroy(this.gameObject);
        }
    }
}
