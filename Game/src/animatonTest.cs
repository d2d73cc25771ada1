/*
 * Plays the "flying" clip on the assigned object when OtherAnimation is called.
 */
using UnityEngine;

public class animatonTest : MonoBehaviour {

    public GameObject otherObject;

    public void OtherAnimation()
    {
        otherObject.animation.Play("flying");
    }
}
