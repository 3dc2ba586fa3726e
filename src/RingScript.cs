/*
 * Checkpoint ring that reacts only to colliders tagged "Bike". A normal ring adds 50 saved coins,
 * updates the label and enables the next ring, while a finish ring tells GameManager the level is
 * complete. When the bike leaves, the ring's minimap marker shrinks to zero and the ring
 * deactivates after 0.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RingScript : MonoBehaviour
{
    public GameObject nextPoint;
    public Transform Target;
    public Text coins;
    public bool finish;

    private void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Bike")
        {
            if (!finish)
            {
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);
                nextPoint.gameObject.SetActive(true);
                coins.text = PlayerPrefs.GetInt("Coins", 0).ToString();
                print("!finish...");
            }
            else
            {
                GameManager.instance.LevelCompleteFunc();
                
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Bike")
        {
            this.gameObject.GetComponent<bl_MiniMapItem>().Size = 0;
            Invoke("ObjectVanishedFunc", 0.5f);
        }
    }

    void ObjectVanishedFunc()
    {
        this.gameObject.SetActive(false);
    }
}
