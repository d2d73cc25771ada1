using UnityEngine;

/// <summary>
/// The nose special. Every comboSize kills store a combo, up to maxCombos; when weaponHandler
/// spends a combo and sets active, the special attack is spawned and active stays on for
/// activeTime seconds.
/// </summary>
public class SpecialScript : MonoBehaviour {

	public int maxCombos;
	public int comboSize;
	public int storedCombos;
	public int kills;
	/// <summary>
	/// Set when the kills are wiped (HealthScript, on a player hit); FlightGui clears it.
	/// </summary>
	public bool needsGUIReset;
	public bool active;

	public GameObject specialAttack;
	public float activeTime;

	public Texture2D icon;
	public string itemName;
	public string description;

	float activeTimer;
	bool launched;

	void Update () {
		if (Time.timeScale <= 0) {
			return;
		}

		// Kills left over once the combos are full stay counted for the next free slot.
		if (comboSize > 0) {
			while (kills >= comboSize && storedCombos < maxCombos) {
				kills -= comboSize;
				storedCombos++;
			}
		}

		if (active) {
			if (!launched) {
				launched = true;
				activeTimer = activeTime;
				if (specialAttack != null) {
					PoolManager.Pools["SinglePool"].Spawn(specialAttack.transform, transform.position, transform.rotation);
				}
			}
			activeTimer -= Time.deltaTime;
			if (activeTimer <= 0) {
				active = false;
				launched = false;
			}
		}
	}
}
