using UnityEngine;

public class CampaignNPC : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // The campaign NPC is only present while the campaign is still locked.
	    if (Singleton.campaignUnlocked)
        {
            Destroy(this.gameObject);
        }
	}

}
