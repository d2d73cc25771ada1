/*
 * Watches the idea gun's collected ideas and, once they reach the completion count, freezes this
 * object's animations and spawns the boss a single time. ResetAnimation moves every clip just past
 * its start and rewinds the waves.
 */
using UnityEngine;

public class FinalMission : MonoBehaviour
{
	public bool readyForBoss;
	
	bool calledBoss;
		
	public GameObject ideaGunObj;
	public GameObject bossObj;
	
	IdeaGun ideaGunScript;
	
	string[] states;

	void Start ()
	{
		if(ideaGunObj)
		{
			ideaGunScript = ideaGunObj.GetComponent<IdeaGun>();
		}
		else
		{
			print("Idea gun object was not found");
		}
	}
	
	void Update ()
	{
		// Needs ideaGunObj linked in the inspector, since ideaGunScript is only set from it in
		// Start.
		if(ideaGunScript.ideas >= ideaGunScript.ideasToComplete && !calledBoss)
		{
			// calledBoss keeps the boss from spawning again on later frames.
			calledBoss = true;
			readyForBoss = true;
			StartBoss();
		}
	}
	
	void StartBoss()
	{
		int numStates = animation.GetClipCount();
		int i = 0;
		states = new string[numStates];
		
		// Collects clip names first, then sets each clip's time and speed to zero, which holds
		// every clip on its first frame.
		foreach (AnimationState a in animation)
		{
			states[i] = a.name;
			i++;
		}
		for(int j = 0; j < i; j++)
		{
			animation[states[j]].time = 0;
			animation[states[j]].speed = 0;
		}
		
		print("finished gathering energy, boss phase begin!");
		Vector3 fistPos = new Vector3(400, 5, 0);
        Instantiate(bossObj, fistPos, bossObj.transform.rotation);
	}
	
	public void ResetAnimation()
	{
		int numStates = animation.GetClipCount();
		int i = 0;
		states = new string[numStates];
		
		foreach (AnimationState a in animation)
		{
			states[i] = a.name;
			i++;
		}
		for(int j = 0; j < i; j++)
		{
			animation[states[j]].time = 0.1f;
		}
		GetComponent<waveHandler>().RewindWaves();
	}
}
