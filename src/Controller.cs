/*
 * Runs a two-player ten-pin bowling match in Unity. A swipe launches the ball, and in AI mode the
 * second player's throw is automatic; the swipe's angle samples become timed sideways pushes.
 * Update reads swipes and, once the static touched flag is raised, starts settle_wait, which a
 * second later sets settling; Update then waits until every pin is gone or slow and starts regen.
 * regen scores the roll into per-frame arrays, clears or re-racks the pins, and moves on to the
 * next frame, player or bonus slot, while score_calculator totals those arrays. OnGUI draws the
 * HUD, a growing result popup that freezes time and opens the scoreboard, and the pause and
 * game-over overlays; tapping the scoreboard runs cam_back, which allows the next throw.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Controller : MonoBehaviour {
		
	public GameObject finalpos;
	public GameObject cam;
	public GameObject cube;
	public GameObject ball_pre;
	private GameObject ball;
	public GameObject ballselection;
	public GameObject changeball;
	public GameObject cambtn;
	public Texture cyan;
	public Texture orangeball;
	public Texture yellowball;
	public GameObject pin_pre;
	private GameObject pin;
	public GameObject emptypoint;
	public GameObject machine1;
	public GameObject machine2;
	/// <summary>
	/// Static, so other scripts share it. While true, Update hides the camera button, the
	/// ball-change button and the ball selection; while false it shows only the first two again,
	/// and ballselection stays as it is.
	/// </summary>
	[System.NonSerialized]public static bool hideballbar;
	private bool closetilt;
	private bool istween;
	private bool board_p1turn;
	private bool help_show;
	private bool spare_show;
	private bool strike_show;
	private bool pin_show;
	private bool p1win;
	private bool p1turn;
	private bool settling;
	private bool isgo;
	private bool isgp;
	private bool p2turn;
	private bool show_score;
	private bool canplay;

	private GameObject pin1;
	private GameObject pin2;
	private GameObject pin3;
	private GameObject pin4;
	private GameObject pin5;
	private GameObject pin6;
	private GameObject pin7;
	private GameObject pin8;
	private GameObject pin9;
	private GameObject pin10;
	private Vector2 startPos;
	private Vector2 endPos;
	private Texture TempTexture;
	private float camspeed = 7.5f;
	/// <summary>
	/// Static. It is true from the moment of a throw until regen spawns the next ball, so it blocks
	/// a second throw and gates the pushes in action.
	/// </summary>
	[System.NonSerialized]public static bool flick;
	[System.NonSerialized]public static bool movenow;
	/// <summary>
	/// Static. When Update sees it true it clears it and starts settle_wait, so each raise starts
	/// one settle countdown.
	/// </summary>
	[System.NonSerialized]public static bool touched;
	[System.NonSerialized]public static bool btnclick;
	private int index;
	private int calls;
	/// <summary>
	/// Pins standing after the last roll. A second roll's knocked count is this value minus the new
	/// standing count, while a first roll counts from 10 directly, so this value needs no reset on
	/// re-rack.
	/// </summary>
	private int remaining = 10;
	/// <summary>
	/// Rolls made so far in the current frame or bonus slot: 1 or 2 after a throw, and reset to 0
	/// by regen when that frame or slot ends.
	/// </summary>
	private int shots;
	/// <summary>
	/// Offset added to the frame index in the tenth frame: 1 after a spare or strike there, 2 after
	/// a second strike, and back to 0 when that player finishes.
	/// </summary>
	private int bonus;
	private int total1;
	private int total2;
	/// <summary>
	/// First-roll pin counts for player one. Slots 0 to 9 are frames; slots 10 and 11 hold
	/// tenth-frame bonus rolls, which score_calculator reads only as strike or spare bonuses.
	/// </summary>
	private int[] score1 = new int[12];
	private int[] score2 = new int[12];
	/// <summary>
	/// Second-roll pin counts for player one, indexed the same way as score1.
	/// </summary>
	private int[] score11 = new int[12];
	private int[] score22 = new int[12];
	/// <summary>
	/// Per-frame sum of both rolls without bonuses, rebuilt on every score_calculator call.
	/// </summary>
	private int[] tscore1 = new int[10];
	private int[] tscore2 = new int[10];
	/// <summary>
	/// Player one's current frame index, 0 to 9. regen uses it to pick the score slot, and the HUD
	/// shows it as FRAME wari1+1.
	/// </summary>
	public int wari1;
	public int wari2;
	/// <summary>
	/// Swipe angles in degrees, one sample per rendered frame while the button is held, measured
	/// from the press point to the pointer. Atan2 gives 90 for straight up, under 90 for a swipe
	/// leaning right and over 90 for one leaning left.
	/// </summary>
	public Array angle = new Array();
	private float popup_growth;
	private float h_variable;
	private float w_variable;
	private float time_call;
	private float height;
	private float power;
	
	/// <summary>
	/// Design resolution. OnGUI scales its matrix so that every GUI rect is laid out in 1280x800
	/// units; on a 1920x1200 screen, for example, both scale factors are 1.5.
	/// </summary>
	private float native_width = 1280;
	private float native_height = 800;
	/// <summary>
	/// Forward force applied once along +z at a manual throw. The AI throw multiplies its tilted
	/// direction vector by this value too.
	/// </summary>
	private float force_factor = 535000;
	/// <summary>
	/// Multiplier on each sideways push in action.
	/// </summary>
	private float swing_factor = 60;

	public GUIStyle GameOverStyle,NameStyle,ScoreLabelStyle,LabelStyle,pins,pause,ScoreBoardStyle,resume,restart,mmenu;
	public Texture frame_bg,help_bg,go_text;
	public Texture gameover,gamewin,gamelose,gamedraw,gamepaused;
	public Texture[] PinCountTextures =new Texture[10];
	public Texture dark;
	public Texture Score2Background,Score1Background,sc1_star,sc2_star,strike,spare;
	public Texture score_bg_left,score_bg_rite,score_bg_left_wari,score_bg_rite_wari;
	public AudioClip drop,hitss,hit_sound,small_clap,spare_strike,go_clap,CrowdWooSound;
	public AudioSource SecondaryAudioSource;
	public AudioClip ballrun;
	public Material ball_mat;
	public Texture2D BackdropTexture1, BackdropTexture2, BackdropTexture3;
	public float _aiRangeValue, _namesRangeValue;

	/// <summary>
	/// Sets up the first roll: the help overlay shows only while the stored ft value is 0 (also the
	/// default for an unset key), player one throws first, a rack and a ball are created, and
	/// throwing is allowed.
	/// </summary>
	public virtual void Start ()
	{
		help_show = PlayerPrefs.GetInt ("ft") == 0;
		p1turn = true;
		board_p1turn = true;
		rack ();
		ball = Instantiate (ball_pre);
		flick = false;
		hideballbar = false;
		canplay = true;
	}
	public virtual void LateUpdate ()
	{
	}
	public virtual void Update ()
	{
		// With the tween camera chosen, SmoothFollow stays off so that only the iTween moves
		// position the camera.
		if (istween) {
			GetComponent<SmoothFollow> ().enabled = false;
		}
		if (hideballbar) {
			cambtn.SetActive (false);
			ballselection.SetActive (false);
			changeball.SetActive (false);
		}
		if (!hideballbar) {
			cambtn.SetActive (true);
			changeball.SetActive (true);
		}
		// Manual mode: a swipe is a press, then a held drag that samples angles, then a release.
		if (!menuscript.aimode && canplay) {
			if (Input.GetMouseButtonDown (0)) {
					angle.Clear ();
					startPos = Input.mousePosition;
				} else if (Input.GetMouseButtonUp (0)) {
					// A throw needs more than 5 and fewer than 25 samples, an upward drag (end
					// above start), no ball already in flight and unpaused time. A quick upward
					// flick of 12 frames qualifies; a slow 40-frame drag is ignored and its
					// samples are cleared.
					if (angle.length < 25 && angle.length > 5 && !(endPos.y <= startPos.y) && !flick && Time.timeScale == 1) {
						hideballbar = true;
						// Without the tween camera, the camera jumps to the fixed throwing view.
						if (!istween) {
							transform.position = new Vector3 (-805, 70, -1180);

						}
						if (istween) {
							Time.timeScale = 0.7f;
						}
						time_call = 0;
						flick = true;
						// canplay stays false until cam_back runs, so no new throw is read until
						// the scoreboard has been dismissed.
						canplay = false;
						Time.timeScale = 1;
						if (istween) {
							StartCoroutine(cam_move());
						}
						if (PlayerPrefs.GetInt ("sound") == 0) {
							GetComponent<AudioSource> ().PlayOneShot (ballrun);
						}
						// Torque and forward force are fixed; any sideways motion comes only from
						// the delayed pushes below.
						ball.GetComponent<Rigidbody>().AddTorque (500000,0,0);
						ball.GetComponent<Rigidbody>().AddForce(0,0,force_factor);
						shots += 1;
						index = 0;
						// Each sample becomes one delayed push. The delay is read when the
						// coroutine starts, so the k-th sample fires 0.07*k seconds after release;
						// 10 samples spread from 0.07 to 0.7 seconds.
						while (index < angle.length) {
							time_call+=0.07f;
							StartCoroutine(action((float)angle[index]));
							index++;
						}
					}
					angle.Clear ();
				} else if (Input.GetMouseButton (0)) {
					endPos = Input.mousePosition;
					angle.Add (Mathf.Atan2 (endPos.y - startPos.y, endPos.x - startPos.x) * 180 / Mathf.PI);
				}
			
		}
		// The distance to cube sets cam's viewport. Under 750, following stops and the viewport
		// grows to 30% of the screen. Over 850 with the tween camera off, it shrinks to 20% and
		// following resumes. Between 750 and 850 nothing changes, so the view does not flip back
		// and forth at a single threshold.
		float distance = Vector3.Distance (cube.transform.position,transform.position);
		if (distance < 750) {
			GetComponent<SmoothFollow> ().enabled = false;
			cam.GetComponent<Camera> ().rect = new Rect (0.1f, 0.1f, 0.3f, 0.3f);
		} else if (distance > 850 && !istween) {
			GetComponent<SmoothFollow> ().enabled = true;
			cam.GetComponent<Camera> ().rect = new Rect (0.1f, 0.1f, 0.2f, 0.2f);
		} 	
		// Cleared at once, so a single raise starts only one settle_wait.
		if (touched) {
			touched = false;
			StartCoroutine(settle_wait());
		}
		// AI mode: player one swipes as in manual mode but needs more than 6 samples, and player
		// two throws without input.
		if (menuscript.aimode) {	
			if (canplay) {
				if (p1turn) {
					// istilt is set true while player one aims and false at the automatic throw.
					menuscript.istilt = true;
					if (Input.GetMouseButtonDown (0)) {
						angle.Clear ();
						startPos = Input.mousePosition;
					} else if (Input.GetMouseButtonUp (0)) {
						if (angle.length < 25 && angle.length > 6 && !(endPos.y <= startPos.y) && !flick && Time.timeScale == 1) {
							hideballbar = true;
							if (!istween) {
								transform.position = new Vector3 (-805, 70, -1180);
							}
							if (istween) {
								Time.timeScale = 0.7f;
							}
							time_call = 0;
							flick = true;
							canplay = false;
							Time.timeScale = 1;
							if (istween) {
								StartCoroutine(cam_move());
							}
							if (PlayerPrefs.GetInt ("sound") == 0) {
								GetComponent<AudioSource> ().PlayOneShot (ballrun);
							}

							ball.GetComponent<Rigidbody>().AddTorque (500000,0,0);
							ball.GetComponent<Rigidbody>().AddForce(0,0,force_factor);
							shots += 1;
							index = 0;
							while (index < angle.length) {
								time_call+=0.07f;
								StartCoroutine(action((float)angle[index]));
								index++;
							}
						}
						angle.Clear ();
					} else if (Input.GetMouseButton (0)) {
						endPos = Input.mousePosition;
						angle.Add (Mathf.Atan2 (endPos.y - startPos.y, endPos.x - startPos.x) * 180 / Mathf.PI);
					}
				}
			}
			// Player two's throw fires on the first frame that canplay is true again.
			if (canplay && !p1turn) {
				hideballbar = true;
				menuscript.istilt = false;
				angle.Clear();
				startPos = Input.mousePosition;
				if (!istween) {
					transform.position = new Vector3 (-805,70, -1180);
				}
				if (istween) {
					Time.timeScale = 0.7f;
				}
				time_call = 0;
				flick = true;
				canplay = false;
				Time.timeScale = 1;
				if (istween) {
					StartCoroutine(cam_move());
				}
				if (PlayerPrefs.GetInt("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (ballrun);
				}

				ball.GetComponent<Rigidbody>().AddTorque (500000,0,0);
				// The direction is forward plus a random sideways x between -_aiRangeValue and
				// _aiRangeValue, scaled by force_factor; an offset of 0.05 adds 0.05*535000 =
				// 26750 sideways force.
				ball.GetComponent<Rigidbody>().AddForce((Vector3.forward + new Vector3((Random.Range(_aiRangeValue,-_aiRangeValue)),0,0))*force_factor);

				shots += 1;
				index = 0;
				// angle was cleared just above, so this loop starts no push for the automatic
				// throw.
				while (index < angle.length) {
					time_call+=0.07f;
					StartCoroutine(action((float)angle[index]));
					index++;
				}
				angle.Clear();
				endPos = Input.mousePosition;
				angle.Add(Mathf.Atan2(endPos.y - startPos.y, endPos.x - startPos.x) * 180 / Mathf.PI);
			}
		}
		if (settling) {
			// The roll counts as settled only when every pin is destroyed or moving slower than
			// 0.5. Only then does regen run and the score show. Any fast-moving pin keeps settling
			// set and is checked again next frame.
			if ((pin1 == null || pin1.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin1.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin2 == null || pin2.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin2.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin3 == null || pin3.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin3.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin4 == null || pin4.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin4.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin5 == null || pin5.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin5.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin6 == null || pin6.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin6.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin7 == null || pin7.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin7.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin8 == null || pin8.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin8.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin9 == null || pin9.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin9.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f))) && (pin10 == null || pin10.GetComponent<Rigidbody>().velocity == Vector3.zero || !((pin10.GetComponent<Rigidbody>().velocity.magnitude >= 0.5f)))) {
				settling = false;
				StartCoroutine(regen());
			}
		}

		// Escape toggles pause by stopping or restoring timeScale, except once isgo is set.
		if (Input.GetKeyUp(KeyCode.Escape) && !isgo) {
			if (isgp) {
				Time.timeScale = 1;
				isgp = false;
			}
			else if (!isgp) {
				Time.timeScale = 0;
				isgp = true;
				AdsManager.Instance.CompleteAd_Unity_Admob_Applovin_StartAppIntertitial ();
			}
		}
	}
	public virtual void tiltbnd ()
	{
		closetilt = false;
	}
	public virtual void speedup ()
	{

	}
	public virtual void hit_pin ()
	{
		GetComponent<AudioSource>().PlayOneShot(hitss);
	}
	/// <summary>
	/// Plays the clap if sound is on and shows a banner, then after 2 seconds sets isgo, which
	/// switches OnGUI to the result overlay.
	/// </summary>
	public virtual IEnumerator game_over()
	{
		if (PlayerPrefs.GetInt ("sound") == 0) {
			GetComponent<AudioSource> ().PlayOneShot (go_clap);
		}
		AdsManager.Instance.ShowBannerAtTop ();
		yield return new WaitForSeconds (2);
		isgo = true;
	}
	/// <summary>
	/// Rebuilds the per-frame sums and totals from the roll arrays, then adds bonuses: a strike
	/// adds the next two rolls, a spare adds the next one. For example, a strike followed by 7 and
	/// 2 gives frame sums of 10 and 9, and a total of 19 + 7 + 2 = 28.
	/// </summary>
	public virtual void score_calculator ()
	{
		for (int i = 0; i < 10; i++) {
			tscore1 [i] = score1 [i] + score11 [i];
			tscore2 [i] = score2 [i] + score22 [i];
		}
		total1 = tscore1 [0] + tscore1 [1] + tscore1 [2] + tscore1 [3] + tscore1 [4] + tscore1 [5] + tscore1 [6] + tscore1 [7] + tscore1 [8] + tscore1 [9];
		total2 = tscore2 [0] + tscore2 [1] + tscore2 [2] + tscore2 [3] + tscore2 [4] + tscore2 [5] + tscore2 [6] + tscore2 [7] + tscore2 [8] + tscore2 [9];
		for (int j = 0; j < 10; j++) {
			// After two strikes in a row, the second bonus roll is the first roll two frames on.
			// For j = 9 this reads bonus slots 10 and 11, so X X X in the tenth frame adds 20 to
			// that frame's sum of 10.
			if (score1 [j] == 10) {
				if (score1 [j + 1] == 10) {
					total1 += 10 + score1 [j + 2];
				} else {
					total1 += score1 [j + 1] + score11 [j + 1];
				}
			} else if (tscore1 [j] == 10) {
				total1 += score1 [j + 1];
			}
			if (score2 [j] == 10) {
				if (score2 [j + 1] == 10) {
					total2 += 10 + score2 [j + 2];
				} else {
					total2 += score2 [j + 1] + score22 [j + 1];
				}
			} else if (tscore2 [j] == 10) {
				total2 += score2 [j + 1];
			}
		}
	}
	/// <summary>
	/// Delays the settle check by one second after touched is seen; without the delay, pins still
	/// at rest at contact would pass the check at once.
	/// </summary>
	public virtual IEnumerator settle_wait ()
	{
		yield return new WaitForSeconds(1);
		settling = true;
	}
	public virtual void delaycam ()
	{
		transform.position = new Vector3(-805,95, -1180);
	}
	/// <summary>
	/// Counts the roll into the player's frame, or into slots 10 and 11 for the last frame's bonus
	/// rolls, and sets up the next roll. A frame ends on a strike or after its second roll.
	/// </summary>
	public virtual IEnumerator regen ()
	{
		// Picks the current player's arrays and slot. The slot is the frame index plus bonus, so
		// tenth-frame bonus rolls land in slots 10 and 11.
		int[] first = p1turn ? score1 : score2;
		int[] second = p1turn ? score11 : score22;
		int slot = (p1turn ? wari1 : wari2) + bonus;
		// A first roll counts from a full rack of 10, a second roll from the pins left before it.
		// For example, a first roll leaving 3 scores 10 - 3 = 7, and a second roll leaving 1
		// scores 3 - 1 = 2.
		int knocked = shots == 1 ? 10 : remaining;
		remaining = standing (pin1) + standing (pin2) + standing (pin3) + standing (pin4) + standing (pin5) + standing (pin6) + standing (pin7) + standing (pin8) + standing (pin9) + standing (pin10);
		knocked -= remaining;
		if (shots == 1) {
			first [slot] = knocked;
		} else {
			second [slot] = knocked;
		}
		score_calculator ();
		// Exactly one popup flag ends up true: strike for a clear on the first roll, spare for a
		// clear on the second, otherwise the pin count.
		strike_show = remaining == 0 && shots == 1;
		spare_show = remaining == 0 && shots == 2;
		pin_show = remaining > 0;
		// Stored before the turn can switch below, so the scoreboard highlights the player who
		// just rolled.
		board_p1turn = p1turn;
		// Fallen pins are removed so that a second roll faces only the upright ones; null entries
		// count as fallen.
		foreach (GameObject p in new GameObject[] {pin1, pin2, pin3, pin4, pin5, pin6, pin7, pin8, pin9, pin10}) {
			if (standing (p) == 0)
				Destroy (p);
		}
		Destroy (ball);
		// A new ball is made for each roll. Clearing flick and hideballbar lets the next swipe
		// through and brings back the ball bar.
		ball = Instantiate (ball_pre);
		flick = false;
		hideballbar = false;
		// After a spare in the last frame one bonus roll goes into slot 10; slot 11 only ever takes one.
		if (remaining == 0 || shots == 2 || slot == 11 || (slot == 10 && first [9] < 10)) {
			rack ();
			StartCoroutine (machine_move ());
			shots = 0;
			// A tenth-frame spare or strike (second[9] is 0 after a strike) opens slot 10; two
			// strikes, with first[9] and first[10] both 10, open slot 11.
			if ((slot == 9 && first [9] + second [9] == 10) || (slot == 10 && first [9] + first [10] == 20)) {
				bonus++;
			} else if (slot < 9) {
				if (p1turn) {
					wari1++;
				} else {
					wari2++;
				}
				p1turn = !p1turn;
			} else {
				bonus = 0;
				if (p1turn) {
					p1turn = false;
				} else {
					StartCoroutine (game_over ());
				}
			}
		}
		yield break;
	}
	/// <summary>
	/// Returns 1 if the pin exists and its up axis is within 60 degrees of vertical (the up
	/// vector's y above 0.5, which is cos 60°), else 0.
	/// </summary>
	int standing (GameObject p)
	{
		return (p != null && p.transform.up.y > 0.5f) ? 1 : 0;
	}
	/// <summary>
	/// A fresh rack from pin_pre at emptypoint, in place of the one before.
	/// </summary>
	void rack ()
	{
		// Replaces the previous rack. Children named pin1 to pin10 must exist under pin_pre, since
		// .gameObject is read from each Find result.
		Destroy (pin);
		pin = Instantiate (pin_pre, emptypoint.transform.position, emptypoint.transform.rotation);
		pin1 = pin.transform.Find ("pin1").gameObject;
		pin2 = pin.transform.Find ("pin2").gameObject;
		pin3 = pin.transform.Find ("pin3").gameObject;
		pin4 = pin.transform.Find ("pin4").gameObject;
		pin5 = pin.transform.Find ("pin5").gameObject;
		pin6 = pin.transform.Find ("pin6").gameObject;
		pin7 = pin.transform.Find ("pin7").gameObject;
		pin8 = pin.transform.Find ("pin8").gameObject;
		pin9 = pin.transform.Find ("pin9").gameObject;
		pin10 = pin.transform.Find ("pin10").gameObject;
	}
	/// <summary>
	/// One delayed sideways push from a swipe angle. Angles between 0 and 88 push right with (180 -
	/// power)*swing_factor, so 45 gives 135*60 = 8100. Angles between 92 and 180 push left with
	/// power*swing_factor, so 135 gives 8100. Angles from 88 to 92, exactly 0 or 180, and negative
	/// angles do nothing.
	/// </summary>
	public virtual IEnumerator action (float power)
	{
		if (power > 0 && power < 88) {
			if (flick)
			{
				yield return new WaitForSeconds(time_call);
				if (ball != null) {
					// Each push first halves the sideways velocity and zeroes the vertical one,
					// keeping forward speed.
					ball.GetComponent<Rigidbody>().velocity = new Vector3(ball.GetComponent<Rigidbody>().velocity.x/2,0,ball.GetComponent<Rigidbody>().velocity.z);
					ball.GetComponent<Rigidbody>().AddForce(Vector3.right*(180-power)*swing_factor);
					ball.GetComponent<Rigidbody>().AddTorque (500000,0,0);
				}
			}
		} else if (power > 92 && power < 180) {
			if (flick)
			{
				yield return new WaitForSeconds(time_call);
				if (ball != null) {
					ball.GetComponent<Rigidbody>().velocity = new Vector3(ball.GetComponent<Rigidbody>().velocity.x/2,0,ball.GetComponent<Rigidbody>().velocity.z);
					ball.GetComponent<Rigidbody>().AddForce(Vector3.left*power*swing_factor);
					ball.GetComponent<Rigidbody>().AddTorque (500000,0,0);
				}
			}
		}
	}
	/// <summary>
	/// After 0.4 seconds, tweens the camera over 6.5 seconds to a fixed position far down the lane.
	/// </summary>
	public virtual IEnumerator cam_move ()
	{
		yield return new WaitForSeconds(0.4f);
		iTween.MoveTo(gameObject,new Vector3(-804, 248, 900),6.5f);
		iTween.RotateTo(gameObject,new Vector3(10, 0, 0),6.5f);
	}
	/// <summary>
	/// Tweens the camera back to the throwing view over 2 seconds. After one second it sets
	/// canplay; apart from Start, this is the only place that sets canplay true.
	/// </summary>
	public virtual IEnumerator cam_back ()
	{
		iTween.MoveTo(gameObject,new Vector3(-817, 95, -1180),2);
		iTween.RotateTo(gameObject,new Vector3(5, 0, 0),2);
		yield return new WaitForSeconds(1);
		canplay = true;
	}
	/// <summary>
	/// Lowers machine1 to y 80 over 1 second, then raises it to y 151; the z position depends on
	/// menuscript.ismachine.
	/// </summary>
	public virtual IEnumerator machine_move ()
	{
		if (menuscript.ismachine) {
			iTween.MoveTo(machine1,new Vector3(-804, 80, 1186.8f),1);
			yield return new WaitForSeconds(1);
			iTween.MoveTo(machine1,new Vector3(-804,151, 1186.8f),1);
		} else {
			iTween.MoveTo(machine1,new Vector3(-804, 80, 1193),1);
			yield return new WaitForSeconds(1);
			iTween.MoveTo(machine1,new Vector3(-804, 151, 1193),1);
		}
	}
	/// <summary>
	/// Draws, in priority order, the game-over overlay, the pause overlay, or the play HUD with its
	/// help screen, scoreboard and popups.
	/// </summary>
	public virtual void OnGUI ()
	{
		float m_ScreenAspectWidth = Screen.width / native_width;
		float m_ScreenAspectHeight= Screen.height / native_height;
		
		// Scales every rect below from 1280x800 design units to the real screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(m_ScreenAspectWidth, m_ScreenAspectHeight, 1));
		if (isgo && !menuscript.aimode) {
			GUI.DrawTexture (new Rect (0,0,native_width,native_height),dark);
			GUI.DrawTexture(new Rect(155,179,970,442),gameover);
			if (total1 > total2) {
				GUI.Label (new Rect (0,310,native_width,100),PlayerPrefs.GetString("playername")+" WINS",GameOverStyle);
			} else if (total1 < total2) {
				GUI.Label (new Rect (0,310,native_width,100),PlayerPrefs.GetString("opponentname")+ " WINS",GameOverStyle);
			} else if (total1 == total2) {
				GUI.Label (new Rect (0,310,native_width,100),"GAME DRAW...",GameOverStyle);
			}
			// The left button loads scene 0 and the right one reloads the current scene.
			if (GUI.Button(new Rect(400, 430,242,84),"",mmenu)) {
				flick = false;
				movenow = false;
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(0); 
			}
			if (GUI.Button(new Rect(700, 430,242,84),"",restart)) {
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(Application.loadedLevelName);
				AdsManager.Instance.HideBanner ();
			}

		} else if (isgo && menuscript.aimode) {
			GUI.DrawTexture (new Rect (0,0,native_width,native_height),dark);
			if (total1 > total2) {
				GUI.DrawTexture(new Rect(155,179,970,442),gamewin);
			} else if (total1 < total2) {
				GUI.DrawTexture(new Rect(155,179,970,442),gamelose);
			} else if (total1 == total2) {
				GUI.DrawTexture(new Rect(155,179,970,442),gamedraw);
			}
			if (GUI.Button(new Rect(400, 430,242,84),"",mmenu)) {
				flick = false;
				movenow = false;
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(0);
			}
			if (GUI.Button(new Rect(700, 430,242,84),"",restart)) {
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(Application.loadedLevelName);
			}

		} else if (isgp) {
			GUI.DrawTexture (new Rect (0,0,native_width,native_height),dark);
			GUI.DrawTexture(new Rect(native_width/2 - gamepaused.width/2,native_height/2 - gamepaused.height/2 - 60,gamepaused.width,gamepaused.height),gamepaused);

			if (GUI.Button(new Rect(250, 350,242,84),"",mmenu)) {
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(0);
			}
			if (GUI.Button(new Rect(519, 350,242,84),"",restart)) {
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				Application.LoadLevel(Application.loadedLevelName);
			}
			if (GUI.Button(new Rect(790, 350,242,84),"",resume)) {
				if (PlayerPrefs.GetInt ("sound") == 0) {
					GetComponent<AudioSource> ().PlayOneShot (hit_sound);
				}
				isgp = false;
				Time.timeScale = 1;
				AdsManager.Instance.HideBanner ();

			}
		} else {
			// Help covers the screen until tapped; storing ft as 1 then keeps it hidden on later
			// Starts.
			if (help_show) {
				GUI.DrawTexture(new Rect(0, 0, native_width, native_height),dark);
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),help_bg);
				if (GUI.Button (new Rect (0,0,native_width,native_height),"",LabelStyle)) {
					help_show = false;
					PlayerPrefs.SetInt ("ft",1);
				}
			}
			// The scoreboard opens with time frozen by a finished popup; a tap restores time and
			// runs cam_back, which allows the next throw.
			if (show_score) {
				GUI.DrawTexture(new Rect(0,0,native_width,native_height),dark);
				if (GUI.Button (new Rect (0,0,native_width,native_height),"",LabelStyle)) {
					show_score = false;
					Time.timeScale = 1;
					StartCoroutine(cam_back());
				}
				// Totals are recomputed on every GUI call while the board is open.
				score_calculator();
				if (board_p1turn) {
					GUI.DrawTexture(new Rect(160,100,960,203),sc1_star);
					GUI.DrawTexture(new Rect(160,426,960,203),Score2Background);
				} else {
					GUI.DrawTexture(new Rect(160,100,960,203),Score1Background);
					GUI.DrawTexture(new Rect(160,426,960,203),sc2_star);
				}
				GUI.Label (new Rect(300,95,110,131),PlayerPrefs.GetString("playername"),LabelStyle);
				GUI.Label (new Rect(300,421,110,131),PlayerPrefs.GetString("opponentname"),LabelStyle);
				// Frame i's cells sit 76 units apart starting at x 266: the first roll, the second
				// roll 37 units to its right, and the frame sum below them. Frame index 3, for
				// example, starts at 266 + 228 = 494.
				for (int i=0;i<10;i++) {					
					GUI.Label (new Rect (266+i*76,188,36,33),score1[i].ToString(),ScoreLabelStyle);
					GUI.Label (new Rect (266+i*76+37,188,36,33),score11[i].ToString(),ScoreLabelStyle);
					GUI.Label (new Rect (266+i*76,215,75,55),tscore1[i].ToString(),LabelStyle);
					GUI.Label (new Rect (266+i*76,513,36,33),score2[i].ToString(),ScoreLabelStyle);
					GUI.Label (new Rect (266+i*76+37,513,36,33),score22[i].ToString(),ScoreLabelStyle);
					GUI.Label (new Rect (266+i*76,540,75,55),tscore2[i].ToString(),LabelStyle);
				}
				GUI.Label (new Rect(1025,180,75,88),total1.ToString(),LabelStyle);
				GUI.Label (new Rect(1025,505,75,88),total2.ToString(),LabelStyle);
			} else {
				// The on-screen pause button freezes time the same way Escape does.
				if (GUI.Button(new Rect(50, 150,100,100),"",pause)) {
					Time.timeScale = 0;
					isgp = true;
					AdsManager.Instance.PauseAd_Unity_Heyzapp_admob_applovin_Startapp ();
				}
				// The side of the player whose turn it is gets the highlighted background.
				if (p1turn) {
					GUI.DrawTexture(new Rect(0,10,score_bg_left_wari.width,score_bg_left_wari.height),score_bg_left_wari);
					GUI.DrawTexture(new Rect(native_width-score_bg_rite.width,10,score_bg_rite.width,score_bg_rite.height),score_bg_rite);
				} else {
					GUI.DrawTexture(new Rect(0,10,score_bg_left.width,score_bg_left.height),score_bg_left);
					GUI.DrawTexture(new Rect(native_width-score_bg_rite_wari.width,10,score_bg_rite_wari.width,score_bg_rite_wari.height),score_bg_rite_wari);
				}
				if (!menuscript.aimode && !menuscript.ispractice) {
					GUI.Label (new Rect(00,10,220,131),PlayerPrefs.GetString("playername"),NameStyle);
					GUI.Label (new Rect(1060,10,220,131),PlayerPrefs.GetString("opponentname"),NameStyle);
				} else if (menuscript.aimode) {
					GUI.Label (new Rect(00,10,220,131),PlayerPrefs.GetString("playername"),NameStyle);
					GUI.Label (new Rect(1056,10,220,131),PlayerPrefs.GetString("opponentname"),NameStyle);
				} else if (!menuscript.aimode && menuscript.ispractice) {
					GUI.Label (new Rect(00,10,220,131),"Player 1",NameStyle);
					GUI.Label (new Rect(1060,10,220,131), "Player 2",NameStyle);
				}
				GUI.Label (new Rect(225,10,110,131),total1.ToString(),NameStyle);
				GUI.Label (new Rect(945,10,110,131),total2.ToString(),NameStyle);
				GUI.DrawTexture(new Rect (640 - frame_bg.width/2,10,frame_bg.width,70),frame_bg);
				if (p1turn) {
					GUI.Label(new Rect(0,10,native_width,70),"FRAME : " + (wari1+1).ToString(),LabelStyle);
				} else {
					GUI.Label(new Rect(0,10,native_width,70),"FRAME : " + (wari2+1).ToString(),LabelStyle);
				}
				// The popup grows by half a unit of lerp t per second of game time and reaches
				// full size after 2 seconds. Lerp clamps t at 1, so the width then equals the
				// texture width exactly, which freezes time and opens the scoreboard.
				if (spare_show) {
					popup_growth += Time.deltaTime/2;
					w_variable =Mathf.Lerp(0,spare.width,popup_growth);
					h_variable = Mathf.Lerp(0,spare.height,popup_growth);
					GUI.DrawTexture(new Rect(native_width/2 - w_variable/2,native_height/2 - h_variable/2,w_variable,h_variable),spare);
					if (w_variable == spare.width) {
						spare_show = false;
						popup_growth = 0;
						Time.timeScale = 0;
						show_score = true;
					}
				} else if (strike_show) {
					popup_growth += Time.deltaTime/2;
					w_variable =Mathf.Lerp(0,strike.width,popup_growth);
					h_variable = Mathf.Lerp(0,strike.height,popup_growth);
					GUI.DrawTexture(new Rect(native_width/2 - w_variable/2,native_height/2 - h_variable/2,w_variable,h_variable),strike);
					if (w_variable == strike.width) {
						strike_show = false;
						popup_growth = 0;
						Time.timeScale = 0;
						show_score = true;
					}
				} else if (pin_show) {
					popup_growth += Time.deltaTime/2;
					// Index 10 - remaining picks the texture by pins still standing: 3 standing
					// gives index 7. remaining is 1 to 10 here, so the index stays within 0 to 9.
					w_variable =Mathf.Lerp(0,PinCountTextures[10-remaining].width,popup_growth);
					h_variable = Mathf.Lerp(0,PinCountTextures[10-remaining].height,popup_growth);
					GUI.DrawTexture(new Rect(native_width/2 - w_variable/2,native_height/2 - h_variable/2,w_variable,h_variable),PinCountTextures[10-remaining]);
					if (w_variable == PinCountTextures[10-remaining].width) {
						pin_show = false;
						popup_growth = 0;
						Time.timeScale = 0;
						show_score = true;
					}
				}
			}
		}
	}

	public virtual void showballselectiondown ()
	{
		ballselection.SetActive (true);
	}

	/// <summary>
	/// Switches between the tween camera (cam_move at each throw, SmoothFollow off) and the camera
	/// that snaps to the throwing view.
	/// </summary>
	public virtual void changecam ()
	{
		if (istween) {
			istween = false;
		} else if (!istween){
			istween = true;
		}		
	}
	
	public virtual void Main ()
	{
	}
}
