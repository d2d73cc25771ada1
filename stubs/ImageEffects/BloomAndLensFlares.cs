// Stand-in for the Bloom and Lens Flares image effect of the engine's standard assets (not available here): a camera effect the game only switches on or off by `enabled`; nothing is rendered here.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour {
}
