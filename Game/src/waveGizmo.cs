/*
 * Tracks how many ships of a spawned wave remain and ends the wave when none do. The count starts
 * as the number of children minus extraDestroys, and ships call DespawnCreature as they go. Once
 * the count drops below 1, Update resumes the wave handler if this wave paused it, flags the
 * mission end for the last wave, and destroys the wave object.
 */
using UnityEngine;

public class waveGizmo : MonoBehaviour {
	public float boxSizeY = 100f;
	public float boxSizeX = 100f;
	public float lifeTime;
	public GameObject[] extraDestroys;
	public bool paused;
	public bool lastWave;
	private int ships;
	private bool infMode;
	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName == "infLevel")
		{
			infMode = true;
		}
		ships = transform.childCount;
		print("ships: "+ships+" in wave "+gameObject.name);
		if(extraDestroys.Length > 0)
		{
			ships -= extraDestroys.Length;
		}
	}
	
	void OnDrawGizmosSelected()
	{
        Camera cam = Camera.mainCamera;
        Vector3 farCorner = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth * 1.5f, cam.pixelHeight * 1.5f, -cam.transform.position.z));
        Vector3 camCentre = new Vector3(cam.transform.position.x, cam.transform.position.y,0f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector3(boxSizeX, boxSizeY, 1));
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(camCentre, farCorner - camCentre);
	}
	
	private void OnSpawned()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public void DespawnCreature()
	{
		if(ships > 0)
		{
			ships--;
		}
		else
		{
			if(infMode)
			{
				EndlessWaveDirector.currentAmountOfEnemy--;
			}
			// Resets the count for pooled reuse before despawning. In the infinite level, the
			// endless director's enemy count also drops by one.
			ships = transform.childCount - extraDestroys.Length;
			PoolManager.Pools["SinglePool"].Despawn(transform);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//if all the ships are gone and we're good to go...
		if(Time.timeScale > 0f && ships < 1)
		{
			if(paused)
			{
				Singleton.waves.GetComponent<waveHandler>().Resume();
			}
			if(lastWave)
			{
				Singleton.missionEnd = true;
			}
			print("destroying "+gameObject.name+ " because ships is less than 1");
			Destroy(gameObject);
		}
	}
}
