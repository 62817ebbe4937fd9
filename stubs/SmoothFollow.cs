// Stand-in for SmoothFollow, the engine's camera-follow script: only its enabled switch is used, so it
// follows nothing.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
}
