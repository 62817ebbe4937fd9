// Stand-in for iTween, the tweening script: MoveTo and RotateTo move or turn a GameObject in a
// straight line to the target over the given seconds of scaled time. A new tween of the same kind
// on an object stops the one before.
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool rotate;
	Vector3 from, to;
	float time, elapsed;

	public static void MoveTo (GameObject target, Vector3 position, float time) { tween(target, false, target.transform.position, position, time); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { tween(target, true, target.transform.rotation.eulerAngles, rotation, time); }

	static void tween (GameObject target, bool rotate, Vector3 from, Vector3 to, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.rotate == rotate)
				old.enabled = false;
		iTween t = target.AddComponent<iTween>();
		t.rotate = rotate;
		t.from = from;
		t.to = to;
		t.time = time;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		Vector3 now = Vector3.Lerp(from, to, elapsed / time);
		if (rotate)
			transform.rotation = Quaternion.Euler(now.x, now.y, now.z);
		else
			transform.position = now;
		if (elapsed >= time)
			enabled = false;
	}
}
