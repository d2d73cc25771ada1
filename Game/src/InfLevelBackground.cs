/*
 * Controls one spawned level background: Create slides it to onScreenPos, PhaseOut slides it back
 * toward the origin and removes it, and on spawn it reveals its elements one at a time and fades
 * the camera colour, fog colour and fog end distance to its own values.
 */
using UnityEngine;
using System.Collections;

public class InfLevelBackground : MonoBehaviour {
	public Vector3 onScreenPos;
	public float moveSpeed = 1000f;

	public float transitionTime = 10f;
	public Color cameraColor;
	public Color fogColor;
	public float fogEndDistance;
	public GameObject[] bgOrder;
	public int bgSpawnWaitTime = 6;
	
	bool activeBG;
	Vector3 targetPos;
	float distance;
	bool colorChange = false;
	Color camColor;
	Color oldFog;
	float fEndD;
	float tTime;
	
	int camNum;

	
	void Awake () {
		
	}

	/// <summary>
	/// Hides every element first so PhaseInBgElements can enable them one by one, bgSpawnWaitTime
	/// seconds apart.
	/// </summary>
	void OnSpawned() {
		if (bgOrder.Length > 0) {
			foreach (GameObject obj in bgOrder) {
				obj.active = false;
			}
		
			StartCoroutine("PhaseInBgElements");
		}
		
		// The fade is counted in frames: transitionTime 10 gives 600 steps, about ten seconds at
		// 60 frames per second.
		tTime = transitionTime * 60;
		fEndD = RenderSettings.fogEndDistance;
		camNum = 0;
		camColor = Camera.main.backgroundColor;
		oldFog = RenderSettings.fogColor;
		Debug.Log ("ColorChange IS SET TO TRUE AGAIN;");
		colorChange = true;
		
	}
	
	IEnumerator PhaseInBgElements() {
		for (int i = 0; i < bgOrder.Length; i++) {
			bgOrder[i].active = true;
			yield return new WaitForSeconds (bgSpawnWaitTime);
		}
		StopCoroutine("PhaseInBgElements");
	}
	
	public void Create () {
		if (onScreenPos != Vector3.zero) {
			activeBG = true;
			targetPos = onScreenPos;
		}
		print("Create is Getting Called");
	}
	
	public void PhaseOut() {
		StopCoroutine("PhaseInBgElements");
		// Elements go at once; the background itself stays 15 seconds while it slides away.
		Destroy (gameObject, 15);
		if (bgOrder.Length > 0) {
			foreach (GameObject obj in bgOrder) {
				Destroy (obj);
			}
		}
		activeBG = true;
		targetPos = Vector3.zero;
		
	}
	
	void Update () {
		if (activeBG) {
			// Speed grows with distance from onScreenPos: 5000 units away gives 500, inside the
			// 300 to 2000 clamp, times moveSpeed.
			distance = (transform.position - onScreenPos).magnitude/10;
			distance = Mathf.Clamp(distance, 300, 2000);
			if (transform.position != targetPos) {
				transform.position = Vector3.MoveTowards (transform.position, targetPos, moveSpeed * distance * Time.deltaTime);
			}
			else {
				activeBG = false;
			}
		}
				
		if (colorChange) {
			if (camNum <= tTime)
				{
					Color newColor = Color.Lerp(camColor, cameraColor, camNum / tTime); 
					Color newFogColor = Color.Lerp(oldFog, fogColor, camNum / tTime);    
					Camera.main.backgroundColor = newColor;
					RenderSettings.fogColor = newFogColor;
					RenderSettings.fogEndDistance = Mathf.Lerp(fEndD, fogEndDistance, (camNum/tTime));
					camNum ++;
				}
				else {
					colorChange = false;
				}
		}
	}
}
