using UnityEngine;

public class Mod_AfterBurn : Module
{

    public float[] flameSizeMultiplier;
    public int[] damage;
    public int currentDamage;

    // Use this for initialization
    void Start()
    {
        CheckUpgradeLevel();
        Initialize();
    }

    /// <summary>
    /// Arrays are indexed by upgrade level minus one, so level 1 to 3 needs at least that many
    /// entries.
    /// </summary>
    void Initialize()
    {
        //set damage for collision
        currentDamage = damage[currentUpgradeLevel - 1];

        //modify collision for upgrades
        float newLength = flameSizeMultiplier[currentUpgradeLevel - 1];
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        // Flame box is 0.4 times as tall as long, and the whole scale is divided by 80.
        Vector3 newScale = new Vector3(newLength, newLength * .4f, col.size.z);
        transform.localScale = newScale / 80;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
