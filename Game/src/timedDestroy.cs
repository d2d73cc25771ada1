/*
 * Sends this object back to the "SinglePool" pool when KillSelf is called.
 */
using UnityEngine;

public class timedDestroy : MonoBehaviour {

	public void KillSelf()
	{
		PoolManager.Pools["SinglePool"].Despawn(transform);
	}
}
