using UnityEngine;

/// <summary>
/// One achievement. SetAcheivement unlocks it in AcheivementList (once), queues its pop-up and
/// saves; AcheivementList reports it to Steam when the pop-up shows. The player running into it
/// does the same.
/// </summary>
public class AcheivementHitBox : MonoBehaviour {

	public string achievementName;
	/// <summary>
	/// A campaign flight achievement is reported to Steam as missionName with value 5.
	/// </summary>
	public bool campFlightAchievement;
	public string missionName;

	public void SetAcheivement () {
		int index = -1;
		for (int i = 0; i < AcheivementList.acheivementNames.Length; i++) {
			if (AcheivementList.acheivementNames[i] == achievementName) {
				index = i;
			}
		}
		if (index < 0) {
			print("no achievement named " + achievementName);
			return;
		}
		if (AcheivementList.acheivementUnlocked[index]) {
			return;
		}

		AcheivementList.acheivementUnlocked[index] = true;
		AcheivementList.newAchievementsPending.Add(achievementName);
		AcheivementList.achievmentIntsPending.Add(index);
		SaveLoad.Save(Singleton.thisSaveFile);
	}

	/// <summary>
	/// AllInteractions drops a copy at the NPC for a gold reward and nothing else unlocks that
	/// copy: the player touching it does.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "Player") {
			SetAcheivement();
			Destroy(gameObject);
		}
	}
}
