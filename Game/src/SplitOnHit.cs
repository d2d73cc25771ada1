/*
 * Replaces a pooled shot with amount new pooled shots, fanned around its rotation and moving at
 * the given speed, and restores its rotation on despawn.
 */
using UnityEngine;

public class SplitOnHit : MonoBehaviour {
	
	public int amount;
	GameObject ammo;
	public GameObject newAmmo;
	Vector3 rotateAmt;
	Quaternion originalRot;
	
	void OnSpawned() {
         originalRot=transform.rotation;
		 rotateAmt=new Vector3(0,0,180/amount);
    }
	
	void OnDespawned()
	{	
		transform.rotation=originalRot;
	}
	
	void Update () {
	
	}
	
	public void Split (Color currentColor, float speed)
	{
		
		for (float i=0; i<amount;i++) 
		{
			
			Transform ammoTrans = PoolManager.Pools["SinglePool"].Spawn(newAmmo.transform,transform.position,transform.rotation);
			// Angles step by 180/amount around the middle shot; with amount 3 the offsets are -60,
			// 0 and 60 degrees.
			ammoTrans.Rotate(rotateAmt*(i-Mathf.Ceil(amount/2)));
			ammoTrans.GetComponent<Rigidbody>().velocity=-ammoTrans.right*speed;
			
		}
	}
}
