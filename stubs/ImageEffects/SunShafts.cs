// Stand-in for the Sun Shafts image effect of the engine's standard assets (not available here): a camera effect the game only switches on or off by `enabled`; nothing is rendered here.
using UnityEngine;

public class SunShafts : MonoBehaviour {
}
