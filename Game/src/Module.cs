using UnityEngine;

//base module script: fires up as child of the player prefab to reference player upgrade levels
public class Module : MonoBehaviour 
{

    /// <summary>
    /// Read from the part's saved level through upStatReference in CheckUpgradeLevel; subclasses
    /// subtract one to index their arrays.
    /// </summary>
    public int currentUpgradeLevel; //player's current upgradelevel from 1 to 3;
    public UpgradeStats upStatReference;
    protected int timesMade;//times made in the singleton
    
   

    //called in start to initiate other modules
    public void CheckUpgradeLevel()
    {
        currentUpgradeLevel = upStatReference.GetUpgradeLevel();
    }    

}
