using UnityEngine;

/// <summary>
/// The upgrade level of a part, kept in Singleton.upgradeLevels under the prefab's name (0 = not
/// owned, 1 to 3 owned). sparksNeeded is the price of the next level: upgradePrices[0] buys the
/// part, upgradePrices[1] and [2] buy levels 2 and 3. The per-level stats are applied to the part.
/// </summary>
public class UpgradeStats : MonoBehaviour {

	const int maxLevel = 3;

	public int myUpgradeLevel;
	public int sparksNeeded;

	public int[] upgradePrices = new int[0];
	/// <summary>
	/// Shot rate of a weapon at levels 1, 2 and 3.
	/// </summary>
	public float[] levelShotsPerSecond = new float[0];
	/// <summary>
	/// Hit points a wing adds at levels 1, 2 and 3.
	/// </summary>
	public float[] levelAddHP = new float[0];

	public string[] upgradeDescriptions = new string[0];
	public string wingModDescription;

	/// <summary>
	/// A clone is stored under its prefab's name.
	/// </summary>
	string PartName () {
		string partName = gameObject.name;
		if (partName.EndsWith("(Clone)")) {
			partName = partName.Substring(0, partName.Length - "(Clone)".Length);
		}
		return partName;
	}

	/// <summary>
	/// Reads the level into myUpgradeLevel and the next level's price into sparksNeeded (0 once
	/// fully upgraded), and returns the level.
	/// </summary>
	public int GetUpgradeLevel () {
		string partName = PartName();
		if (Singleton.upgradeLevels.ContainsKey(partName)) {
			myUpgradeLevel = Singleton.upgradeLevels[partName];
		} else {
			myUpgradeLevel = 0;
		}

		if (myUpgradeLevel < maxLevel && myUpgradeLevel < upgradePrices.Length) {
			sparksNeeded = upgradePrices[myUpgradeLevel];
		} else {
			sparksNeeded = 0;
		}
		return myUpgradeLevel;
	}

	/// <summary>
	/// Reads the level and gives an owned part the stats of its level.
	/// </summary>
	public void InitializeItem () {
		GetUpgradeLevel();
		if (myUpgradeLevel < 1) {
			return;
		}

		WeaponScript weapon = GetComponent<WeaponScript>();
		if (weapon != null && levelShotsPerSecond.Length >= myUpgradeLevel) {
			weapon.shotsPerSecond = levelShotsPerSecond[myUpgradeLevel - 1];
		}
		Item item = GetComponent<Item>();
		if (item != null && levelAddHP.Length >= myUpgradeLevel) {
			item.addHP = levelAddHP[myUpgradeLevel - 1];
		}
	}

	/// <summary>
	/// Raises an owned part one level, up to 3. Returns false for a part not owned or already at
	/// the top. Paying is the caller's business.
	/// </summary>
	public bool Upgrade () {
		GetUpgradeLevel();
		if (myUpgradeLevel < 1 || myUpgradeLevel >= maxLevel) {
			return false;
		}
		Singleton.upgradeLevels[PartName()] = myUpgradeLevel + 1;
		InitializeItem();
		return true;
	}
}
