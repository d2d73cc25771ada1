using UnityEngine;

/// <summary>
/// Data of a ship part: its place in the customizer lists (customIndex), its icon and name, the
/// hit points a wing adds, and which of the eight wing mounts a wing copy sits on.
/// </summary>
public class Item : MonoBehaviour {

	public int customIndex;
	public int wingNum;
	public Texture2D icon;
	public string itemName;
	public float addHP;
}
