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
					// Force is proportional to speed minus maxSpeed, so below maxSpeed the force
					// points against direction. Wheeled movers skip this and use hinge motors.
					difference = Mathf.Abs(rigidbody.velocity.x) - maxSpeed;
					actualForce = difference * moveForce;
					rigidbody.AddForce(new Vector3(actualForce * direction, 0, 0));
				}
				if(moveDirection == dirEnum.vertical) {
					difference = Mathf.Abs(rigidbody.velocity.y) - maxSpeed;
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
			}
		}
	}
	
	/// <summary>
	/// Wheel motors take the new force and speed as their target velocity.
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
			whichWheel.GetComponent<HingeJoint>().useMotor = true;
			whichWheel.GetComponent<HingeJoint>().motor = wheelMotor;
		}
	}
}
