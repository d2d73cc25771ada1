/*
 * Plays the attached legacy animation once whenever the shared cutscene flag is raised. Public
 * steps hand the camera to a target object and back, spawn confetti near it and trigger its burst.
 */
using UnityEngine;
using System;

public class CampaignCutscene : MonoBehaviour
{


    public GameObject camTarget;
    public GameObject confettiObject;

    // Use this for initialization
    void Start()
    {
    }



    // Update is called once per frame
    void Update()
    {

        if (Singleton.campaignCutsceneNeeded)
        {
            animation.Play();
            // Clearing the flag stops the animation from restarting on the next frame.
            Singleton.campaignCutsceneNeeded = false;
        }

    }

    public void SetNewCamTarget()
    {
        Singleton.thePlayer.GetComponent<CharacterMover_Physics>().quest = true;
        Camera.main.GetComponent<PlatCam>().target = camTarget.transform;
    }

    public void Confetti()
    {
        // Int Random.Range excludes the maximum, so x and y fall in -10..9 and z is 0 or 1.
        Vector3 randomOffset = new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(0, 2));
        Instantiate(confettiObject, camTarget.transform.position + randomOffset, Quaternion.identity);
    }

    public void ReturnTarget()
    {
        Singleton.thePlayer.GetComponent<CharacterMover_Physics>().quest = false;
        Camera.main.GetComponent<PlatCam>().target = Singleton.thePlayer.transform;
    }

    public void BurstKey()
    {
        camTarget.GetComponent<Burst>().BurstActions();
    }
}
