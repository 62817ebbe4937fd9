/*
 * Mutes this object's AudioSource at start unless the saved music preference is 0.
 */
using UnityEngine;


[System.Serializable]
public class MusicToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("music") == 0)
			GetComponent<AudioSource>().mute = false;
		else 
			GetComponent<AudioSource>().mute = true;
	}
}
