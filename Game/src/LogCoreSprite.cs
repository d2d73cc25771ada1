/*
 * Shows the linked health as one of allMats, spawning changeParticle on each change.
 */
using UnityEngine;

public class LogCoreSprite : MonoBehaviour {
	public Material[] allMats;
	public GameObject linkedHealth;
	HealthScript linkedHealthScript;
	float ratio;
	float totalSpriteNum;

	int selectedIndex = 1;
	int newIndex = 1;

	public GameObject changeParticle;
	public string endScene;
	
	void Start () {
		linkedHealthScript = linkedHealth.GetComponent<HealthScript>();
		selectedIndex = allMats.Length;
	}

	void Update () {
		ratio = linkedHealthScript.HP/linkedHealthScript.maxHP;
		totalSpriteNum = ratio*allMats.Length;
		// With 4 materials, 60 of 100 HP gives 2.4, rounded to index 2; full health gives 4, equal
		// to the start value, so no change is made.
		newIndex = Mathf.RoundToInt(totalSpriteNum);
		if (newIndex != selectedIndex) {
			ChangeMat();
		}
	}
	
	void ChangeMat () {
		if (changeParticle != null) {
			PoolManager.Pools["SinglePool"].Spawn(changeParticle.transform, transform.position, transform.rotation);
		}
		renderer.material = allMats[newIndex];
		selectedIndex = newIndex;
	}
}
