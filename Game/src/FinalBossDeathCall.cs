/*
 * Holds the time scale at slowDown every frame while this object lives. EndLevel resets the
 * campaign, stops the music, despawns the shared pool and loads the cutscene scene.
 */
using UnityEngine;

public class FinalBossDeathCall : MonoBehaviour
{
	public string cutscene;
	public GameObject acheivement;
	public float slowDown = 1;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		Time.timeScale = slowDown;
	}
	
	public void EndLevel ()
	{
		Singleton.RestartCampaign();
		Destroy(AudioManager.currentMusic);
		PoolManager.Pools["SinglePool"].DespawnAll();
		Singleton.LoadLevel(cutscene);
		Destroy(gameObject);
	}
}
