// Stand-in for NGUI's UIDraggablePanel (the UI library is not available here): marks a clipped UIPanel whose contents scroll; the game moves the panel and its clipRange itself, so nothing else is called on it.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour {
}
