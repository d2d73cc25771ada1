/*
 * Spawns wave prefabs in order at this object's position, and pauses or resumes its own animation,
 * which paces the spawns. A pause wave stops the animation and marks the new waveGizmo as paused,
 * so that wave resumes the animation once its ships are gone. Timed waves resume playback and
 * spawn the next prefab while any remain. Both paths share waveNumber, and RewindWaves sets it
 * back to zero.
 */
using UnityEngine;

public class waveHandler : MonoBehaviour {

	public GameObject[] waves;

	private int waveNumber = 0;

	private bool waveReady;

	public bool foreground = true;
	public AudioClip newMusic;

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
	}

	public void ChangeMusic()
	{
		if(AudioManager.currentMusic != null)
		{
			Destroy(AudioManager.currentMusic);
		}
		AudioManager.PlayLooped(newMusic, transform.position, 1.0f);
	}

	public void RewindWaves()
	{
		waveNumber = 0;
	}

	public void Resume()
	{
		print("Resumed");
		foreach(AnimationState state in animation)
		{
			state.speed = 1.0f;
		}
	}

	public void Pause()
	{
		print("Paused");
		foreach(AnimationState state in animation)
		{
			state.speed = 0.0f;
		}
	}

	public void SpawnPauseWave()
	{
		Pause();
		// waveNumber must still be inside waves here; unlike SpawnTimedWave, this path does not
		// check it.
		GameObject instantiatedwave = Instantiate(waves[waveNumber], transform.position, transform.rotation) as GameObject;
		instantiatedwave.name = waves[waveNumber].name;

		waveGizmo waveGScript = instantiatedwave.GetComponent<waveGizmo>();

		waveGScript.paused = true;

		waveNumber++;

		print("wave handler did spawn wave: "+instantiatedwave.name);
	}

	public void SpawnWaveNumber(int whichWave)
	{
		print(name+" spawning wave number "+whichWave);
		GameObject instantiatedwave = Instantiate(waves[whichWave], transform.position, transform.rotation) as GameObject;
		instantiatedwave.name = waves[whichWave].name;
	}

	private void SpawnTimedWave()
	{
		Resume();
		if(waveNumber < waves.Length)
		{
			GameObject instantiatedwave = Instantiate(waves[waveNumber], transform.position, transform.rotation) as GameObject;
			instantiatedwave.name = waves[waveNumber].name;
			waveNumber++;

			print("wave handler did spawn wave: "+instantiatedwave.name);
		}
	}
}
