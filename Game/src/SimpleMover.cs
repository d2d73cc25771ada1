using UnityEngine;

public class SimpleMover : MonoBehaviour {

	public enum dirEnum {vertical, horizontal};
	public dirEnum moveDirection;
	public float moveForce;
	private float actualForce;
	public float maxSpeed;
	public float wheelSpeed;
	private float difference;
	public bool wheels;
	public GameObject[] allWheels;
	public int direction = 1;
	public bool linkedToQuest;
	public bool inverseLink;
	private bool turnedOn = true;
	public int whichQuest;

	// Use this for initialization
	void Start () {
		if(linkedToQuest) {
			if(!inverseLink) {
				turnedOn = false;
			} else {
				turnedOn = true;
			}
		}
		if(wheels) {
			MakeWheels();
		}
	}
	
	void FixedUpdate () {
		if(Time.timeScale > 0 && !wheels) {
			if(turnedOn) {
				if(moveDirection == dirEnum.horizontal) {
					// Force is proportional to maxSpeed minus speed, so below maxSpeed the force
					// pushes along direction. Wheeled movers skip this and use hinge motors.
					difference = maxSpeed - Mathf.Abs(rigidbody.velocity.x);
					actualForce = difference * moveForce;
					rigidbody.AddForce(new Vector3(actualForce * direction, 0, 0));
				}
				if(moveDirection == dirEnum.vertical) {
					difference = maxSpeed - Mathf.Abs(rigidbody.velocity.y);
					actualForce = difference * moveForce;
					rigidbody.AddForce(new Vector3(0, actualForce * direction, 0));
				}
			}
		}
	}

	void Update () {
		// Only reacts once the quest is complete and never reverts.
		if(Time.timeScale > 0 && linkedToQuest) {
			if(Singleton.groundQuests[whichQuest]) {
				if(!inverseLink) {
					turnedOn = true;
				} else {
					turnedOn = false;
				}
				if(wheels) {
					MakeWheels();
				}
			}
		}
	}
	
	/// <summary>
	/// Wheel motors take the new force and speed as their target velocity; they run only while
	/// turnedOn.
	/// </summary>
	public void TurnEngineTo(float force, float mSpeed) {
		moveForce = force;
		maxSpeed = mSpeed;

		MakeWheels();
	}

	void MakeWheels() {
		JointMotor wheelMotor;
		wheelMotor = new JointMotor();
		wheelMotor.force = moveForce;
		wheelMotor.freeSpin = true;
		wheelMotor.targetVelocity = maxSpeed;
		foreach(GameObject whichWheel in allWheels) {
			whichWheel.GetComponent<HingeJoint>().useMotor = turnedOn;
			whichWheel.GetComponent<HingeJoint>().motor = wheelMotor;
		}
	}
}
