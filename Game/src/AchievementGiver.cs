using UnityEngine;

/// <summary>
/// An NPC's achievements, unlocked by its dialogue ("/giveAch").
/// </summary>
public class AchievementGiver : MonoBehaviour {

	public AcheivementHitBox[] achievements;

	public void GiveAchievements () {
		foreach (AcheivementHitBox achievement in achievements) {
			achievement.SetAcheivement();
		}
	}
}
