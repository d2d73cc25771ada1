/*
 * Marks the first ground quest done when a collider named "excavator" enters this trigger, and
 * when loaded it destroys the excavator if that quest is already done.
 */
using UnityEngine;

public class ExcavatorTrigger : MonoBehaviour {
	public GameObject excavator;

	void Start () {
		DestroyIfCompleted();
	}
	  void OnTriggerEnter(Collider other){
        
        if (other.name == "excavator")
        {
            Singleton.groundQuests[0] = true;
            print(" set quest to true; excavator hit target");
			
        }
	  }
	  void DestroyIfCompleted(){
       
		if (Singleton.groundQuests[0] == true)
        {
            Destroy(excavator);
            print("destroyed excavator object");
        }
	  }
}
