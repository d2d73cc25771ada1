using UnityEngine;

public class Mod_Magnet : Module
{

    public float[] sparkMoveSpeed;
    public float[] radiusOfInfluence;

    // Use this for initialization
    void Start()
    {
        CheckUpgradeLevel();
        Initialize();
    }

    void Initialize()
    {
        //lengthen collider for pickups as defined per level
        SphereCollider coll = gameObject.GetComponent<SphereCollider>();
        // The trigger radius grows with upgrade level, widening the area that pulls sparks in.
        coll.radius = radiusOfInfluence[currentUpgradeLevel - 1];
    }

    //when colliding with sparks, make them get sucked in at variable rate per upgrade
    void OnTriggerEnter(Collider other)
    {
        // Hands the spark a speed and target; the spark then does its own movement toward the
        // player's parent object.
        if(other.transform.tag == "spark")//if spark
        {
            Spark spark = other.GetComponent<Spark>();
            spark.magnetSpeed = sparkMoveSpeed[currentUpgradeLevel - 1];//set movement
            spark.gotoPos = transform.parent.gameObject;//point to player
            spark.magnet = true;//activate it
        }
    }
}
