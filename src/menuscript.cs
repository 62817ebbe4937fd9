using UnityEngine;

/// <summary>
/// The menu scene's script; the game reads only its four switches.
/// </summary>
[System.Serializable]
public class menuscript : MonoBehaviour {
	public static bool aimode;
	public static bool istilt;
	public static bool ismachine;
	public static bool ispractice;
}
