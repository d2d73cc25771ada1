/*
 * Keeps the sheet level with the camera and drives its speed and its guns through the final
 * battle. Its speed comes from moveSpeeds indexed by wavesHit, which GetHit advances while
 * clearing the wave-spawned flag. Below x 6700 it forces the look and moves at speed 20, and below
 * cutSceneDist it ends the battle. AddSketch parents a random sketch mesh to it.
 */
using UnityEngine;

public class TheSheet : MonoBehaviour {

	float followY;
	public GameObject[] sheetGun;
	public int timesHit;
	public int wavesHit;
	public float[] moveSpeeds;
	public float cutSceneDist;
	
	public GameObject[] sketchMeshes;
	float hitTimer;


	// Use this for initialization
	void Start () {
	timesHit=0;
	wavesHit=0;
	}
	
	void Update () {
		if(Time.timeScale>0)
		{
			followY=Camera.main.transform.position.y;
			transform.position=new Vector3(transform.position.x,followY,transform.position.z);
			
			if (FinalBattleControl.firingInitVolley==true)
			{
				foreach(GameObject gun in sheetGun)
				{
					gun.GetComponent<enemyBehaviour>().fireAnim=1.5f;
				}
			}
			else
			{
				foreach(GameObject gun in sheetGun)
				{
					
					gun.GetComponent<enemyBehaviour>().fireAnim=0f;
				}
			}
			
			// moveSpeeds needs an entry for every wave count that GetHit can reach.
			GetComponent<assetMover>().movementSpeed=moveSpeeds[wavesHit];
			
			if (transform.position.x<6700)
			{
				FinalBattleControl.forceLook=true;
				GetComponent<assetMover>().movementSpeed=20;
			}
			
			if(transform.position.x < cutSceneDist)
			{
				print ("sheet past cutscene dist");
				FinalBattleControl.battleOver=true;
			}
			
			if(hitTimer>0)
			{
				hitTimer-=Time.deltaTime;
			}
		}
	}
	
	public void GetHit()
	{
		// Hits that land while hitTimer is still positive count toward the same wave, and each hit
		// adds another second to the timer.
		if(hitTimer<=0)
		{
			wavesHit++;
			FinalBattleControl.spawnedCurrentWave=false;
		}
	
		hitTimer++;
		print ("the sheet waves hit "+wavesHit);
	}
	
	public void AddSketch(Vector3 lastPos)
	{
		int numMeshes=sketchMeshes.Length;
		int randomMesh=Random.Range(0,numMeshes);
		GameObject newMesh=sketchMeshes[randomMesh];
		GameObject sketchInst= Instantiate(newMesh,lastPos,transform.rotation) as GameObject;
		sketchInst.transform.parent=transform;
		float randomScale=Random.Range(8,14);
		sketchInst.transform.localScale=new Vector3(randomScale,randomScale,1);
		
		sketchInst.transform.localEulerAngles=new Vector3(sketchInst.transform.localEulerAngles.x,sketchInst.transform.localEulerAngles.y,Random.Range(-90,90));
		sketchInst.transform.localPosition=new Vector3(sketchInst.transform.localPosition.x, sketchInst.transform.localPosition.y, Random.Range(-5, -35));
		
	}
}
