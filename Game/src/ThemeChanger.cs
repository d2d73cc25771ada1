/*
 * On spawn, resumes the wave chain through BossDefeated, then despawns itself after one second.
 */
using UnityEngine;

public class ThemeChanger : MonoBehaviour {
	
	void OnSpawned () {
		GameObject waveControl = GameObject.Find ("WaveControl");
		EndlessWaveDirector director = waveControl.GetComponent<EndlessWaveDirector>();
		director.BossDefeated();
		PoolManager.Pools["SinglePool"].Despawn(transform, 1f);
	}
}
