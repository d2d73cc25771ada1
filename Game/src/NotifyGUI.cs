/*
 * Shows a bobbing notification marker above this object while it is active and no dialogue or
 * score GUI is open, and routes touches on the marker to the object's interaction components.
 * Start builds a child trigger sphere of radius chatDist that carries CheckTriggerForPlayer.
 * Update keeps looking for the shared NotificationGui on "guiObject" and, while active, projects
 * notifyPos into screen space. OnGUI uses that position to lay out the marker and touch
 * rectangles, then either tells the NotificationGui to show the marker or calls RemoveNotify. The
 * notifyUp flag makes the show and hide tweens run once per change instead of every GUI pass.
 */
using UnityEngine;

public class NotifyGUI : MonoBehaviour
{
	public bool notify;
	
	public bool touched;
	
	/// <summary>
	/// Radius of the trigger sphere in world units. It is read only once, in MakeSphereCol, so
	/// changing it later does not resize the trigger.
	/// </summary>
	public int chatDist = 8;
	
	Vector3 objectPos;
	
	float objectY;

	float alpha;
	
	Rect notifyRect;

	Rect touchRect;

	/// <summary>
	/// Total extra pixels added to the touch area's width and height, half on each side. With
	/// totalSize 100, the touch area is 240 by 240 pixels.
	/// </summary>
	float touchPadding = 140f;

	public float totalSize = 100f;

	float oscNumber;
	
	Vector2 inverseTouchPos;

	public GUISkin guiSkin;

	public Texture2D notifyTexture;
	
	public GameObject notifyPos;

	CharacterMover_Physics playerScript;

	public bool active;

	public AudioClip ding;
	
	GameObject sphereColObj;

	SphereCollider sphereCol;

	NotificationGui theGUI;

	/// <summary>
	/// True from the TweenNotify(false) call until RemoveNotify runs, so neither tween is restarted
	/// on every OnGUI pass.
	/// </summary>
	bool notifyUp;


	private void Start ()
	{
		inverseTouchPos = new Vector2 (0f, 0f);
		active = false;
		MakeSphereCol ();
		notify = false;
	}
	
	private void MakeSphereCol ()
	{
		sphereColObj = new GameObject ();
		// The world position is set before parenting, so the trigger child sits exactly at this
		// object's origin.
		sphereColObj.transform.position = transform.position;
		sphereColObj.transform.parent = transform;
		sphereColObj.name = "notifyTrigger" + gameObject.name;
		sphereColObj.AddComponent ("CheckTriggerForPlayer");
		sphereCol = sphereColObj.gameObject.AddComponent ("SphereCollider") as SphereCollider;
		sphereCol.radius = chatDist;
		sphereCol.isTrigger = true;
	}

	/// <summary>
	/// Hides the marker while an AllInteractions score GUI or dialogue box, or a DirkShopGambler
	/// dialogue box, is open. Objects with neither component always pass.
	/// </summary>
	bool InteractionsGuiCheck ()
	{
		if (gameObject.GetComponent<AllInteractions> () != null) {
			AllInteractions interactions = gameObject.GetComponent<AllInteractions> ();
			if (interactions.scoreGui || interactions.dialogueBox) {
				return false;
			}
		}

		if (gameObject.GetComponent<DirkShopGambler> () != null) {
			DirkShopGambler gambler = gameObject.GetComponent<DirkShopGambler> ();
			if (gambler.dialogueBox) {
				return false;
			}
		}

		return true;
	}
	
	
	void OnGUI ()
	{
		if (GUI.skin != guiSkin) {
			GUI.skin = guiSkin;
		}
		// While paused (timeScale 0), when Singleton.canPause is false, or while inactive, nothing
		// is shown or removed, so the marker keeps whatever state it had.
		if (Time.timeScale > 0f && Singleton.canPause && active) {
			if (InteractionsGuiCheck ()) {
				
				if (notify) {			
					// Bobbing offset: a sine at 8 radians per second with a 12 pixel amplitude, so
					// the marker moves up to 12 pixels up and down.
					oscNumber = Mathf.Sin (Time.time * 8f) * 12f;
					GUI.depth = 60;
			
					// Screen points from WorldToScreenPoint have y measured up from the bottom,
					// but GUI rects measure y down from the top. For example, a screen height of
					// 768 and objectPos.y of 500 give objectY 268; with totalSize 100 the rect's
					// top is 168 plus the bob, centred on objectPos.x.
					objectY = Screen.height - objectPos.y;
					float offsetX = -totalSize / 2f;
					float offsetY = -totalSize;
					notifyRect = new Rect (objectPos.x + offsetX, objectY + offsetY + oscNumber, totalSize, totalSize);

					touchRect = new Rect (notifyRect.x - (touchPadding / 2), notifyRect.y - (touchPadding / 2), notifyRect.width + touchPadding, notifyRect.height + touchPadding);

					GUI.color = new Color (1f, 1f, 1f, alpha);
						
					// Notify is sent on every pass so the marker follows notifyPos. The slide-in
					// tween runs only on the first pass after the marker was hidden.
					theGUI.Notify (notifyPos.transform.position, true, this);
					if (!notifyUp) {
						theGUI.TweenNotify (false);
						notifyUp = true;
					}

				} else {
					RemoveNotify ();
				}
			} else {
				RemoveNotify ();
			}

		}
	}
	
	void RemoveNotify ()
	{
		if (notifyUp) {
			theGUI.Notify (false);
			theGUI.TweenNotify (true);
			notifyUp = false;
		}
		
	}

	/// <summary>
	/// Runs every matching handler that is present, in order: the parent's bridge if it can move,
	/// then AllInteractions, DirkShop and DirkShopGambler. More than one can fire for a single
	/// touch.
	/// </summary>
	public void OnTouchBehavior ()
	{
		if (transform.parent != null && transform.parent.GetComponent<Bridges> () != null && transform.parent.GetComponent<Bridges> ().canMove) {
			transform.parent.GetComponent<Bridges> ().InitiateBridge ();
		}

		if (gameObject.GetComponent<AllInteractions>() != null) {
			gameObject.GetComponent<AllInteractions> ().TalkToMe ();
		}

		if (gameObject.GetComponent<DirkShop>() != null) {
			gameObject.GetComponent<DirkShop>().TalkToMe ();
		}

		if (gameObject.GetComponent<DirkShopGambler> () != null) {
			gameObject.GetComponent<DirkShopGambler> ().TalkToMe ();
		}

	}			

	void CheckForTouch()
	{
		if (Input.touchCount > 0) {
			
			// Only the first touch is checked. Its y is flipped into GUI coordinates to match
			// touchRect, and it counts only while Singleton.touchTimer is under 0.3.
			inverseTouchPos = new Vector2 (Input.touches [0].position.x, Screen.height - Input.touches [0].position.y);
			
			if (touchRect.Contains (inverseTouchPos) && Singleton.touchTimer < 0.3f) {
				
				OnTouchBehavior ();
				touched = true;
				print (" you touched me!");
			}
			
		}
	}

	void Update ()
	{
		// The lookup is retried each frame until an object named "guiObject" exists.
		if (!theGUI) {
			GameObject guiObject;
			guiObject = GameObject.Find ("guiObject");
			if (guiObject != null) {
				
				
				theGUI = guiObject.GetComponent <NotificationGui> ();
			}
		}		
		if (active) {

		// objectPos is refreshed only while active, which is the same condition OnGUI needs before
		// it draws.
		objectPos = Camera.main.WorldToScreenPoint (notifyPos.transform.position);
		}
	}
}
