/*
 * Tracks crash damage on a car and rewards the player for wrecking it. Each collision with the
 * player's car adds damage in proportion to the impact speed, shows a throttled floating hit label
 * and plays a random crash clip. Past set damage levels it shows a flame, then turns off the car's
 * driving scripts, pays 100 coins once, and destroys the object five seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetSideHit : MonoBehaviour {

	public Slider Damage;
    public GameObject flame;
    public float EnterSliderValue ;
    GameObject Player;
    AudioSource crashSound;
    public AudioClip[] crashClips;
    bool CanDisplay;
	bool check;
	public Text coins;

    void Start () {
		coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
		check = false;
		Damage.maxValue = EnterSliderValue;
	   CanDisplay = true;
	Player = GameObject.FindGameObjectWithTag ("Player");
	
        

	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Player") {
			// The damage added is impact speed over 100, so a 30 unit-per-second hit adds 0.3.
			Damage.value += col.relativeVelocity.magnitude / 100;
			int hitSpeed = (int)col.relativeVelocity.magnitude;
			string hitText = hitSpeed.ToString () + "  Hit";
			// The cast truncates, so any hit slower than 1 shows no label.
			if (hitSpeed > 0) {
				if (CanDisplay) {
					FloatingTextController.CreateFloatingText (hitText, Player.transform);
					// Labels are limited to one every 1.5 seconds: CanDisplay stays false until
					// ChangeBool runs.
					Invoke ("ChangeBool", 1.5f);
					CanDisplay = false;
				}
			}
			crashSound = RCC_CreateAudioSource.NewAudioSource (gameObject, "Crash Sound AudioSource", 5f, 20f, 0.5f, crashClips [UnityEngine.Random.Range (0, crashClips.Length)], false, true, true);

			if (!crashSound.isPlaying)
				crashSound.Play ();
		}



			
			
		

            // These thresholds are checked after every collision, not just hits from the player,
            // using the slider value as it stands.
            if (Damage.value > 0.75f)
            {
                flame.SetActive(true);
            }
            if (Damage.value > 0.98f)
            {
                GetComponent<RCC_CarControllerV3>().enabled = false;
                GetComponent<RCC_AICarController>().enabled = false;
				// check makes sure the 100-coin reward and the scheduled destroy happen only once,
				// even if more hits follow.
				if (!check) {
					Invoke ("DestroyFunc", 5f);
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 100);
					coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
					check = true;
				}
              
            }
		
    }
	void ChangeBool(){
		CanDisplay = true;
	}
    void DestroyFunc(){
		Destroy(gameObject);
	}
}
