/*
 * Colours a pooled shotgun shell's pellets: on creation and on each spawn, every child's
 * Ammunition and renderer material get ammoColor. LoseChild counts the pellets down. When the
 * count is used up, LoseChild or Update resets it to the child total and returns the shell to the
 * pool.
 */
using UnityEngine;

public class shotGunColor : MonoBehaviour {
	
	public Color ammoColor;
	public AudioClip clip;
	private int childCount;
	
	// Use this for initialization
	void Awake () {
		
		childCount = transform.childCount;
		foreach(Transform child in transform)
		{
			Ammunition ammoScript = child.GetComponent<Ammunition>();
			ammoScript.ammoColor = ammoColor;
			child.GetComponentInChildren<Renderer>().material.color = ammoColor;
		}
	}
	
	void OnSpawned()
	{
		foreach(Transform child in transform)
		{
			Ammunition ammoScript = child.GetComponent<Ammunition>();;
			ammoScript.ammoColor = ammoColor;
			child.GetComponentInChildren<Renderer>().material.color = ammoColor;
		}
	}
	
	void OnDespawned(){
		gameObject.SetActiveRecursively(true);
	}
	
	public void LoseChild()
	{
		if(childCount > 0)
		{
			childCount--;
		}
		else
		{
			childCount = transform.childCount;
			PoolManager.Pools["SinglePool"].Despawn(transform);
		}
	}
	
	void Update()
	{
		if(childCount <= 0)
		{
			childCount = transform.childCount;
			PoolManager.Pools["SinglePool"].Despawn(transform);
		}
	}
}
