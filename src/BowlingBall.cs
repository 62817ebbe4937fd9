/*
 * Steers the ball sideways by device tilt and sets Controller.touched once, when it first hits a
 * pin or reaches the end trigger.
 */
using UnityEngine;

[System.Serializable]
public class BowlingBall : MonoBehaviour
{
	/// <summary>
	/// Latches after the first pin hit or end trigger, so later contacts are ignored.
	/// </summary>
	private bool touch;

	void Start () {
	}

	void Update () {
		if(Controller.flick && menuscript.istilt)
			this.transform.Translate(Input.acceleration.x*3 , 0 , 0);
	}

	void OnCollisionEnter( Collision other ) {
		if (other.collider.name.Contains("pin") && !touch)
		{
			touch = true;
			Controller.touched = true;
			if(PlayerPrefs.GetInt("sound") == 0)
				Camera.main.gameObject.SendMessage("hit_pin");
		}
	}

	void OnTriggerEnter ( Collider other ) {
		if(other.GetComponent<Collider>().name.Equals("end") && !touch)
		{
			touch = true;
			Controller.touched = true;
		}
	}
}
