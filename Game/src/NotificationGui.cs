/*
 * Shows and hides one notification panel at a world position and forwards its button click to the
 * NotifyGUI that raised it. Notify keeps notifySpawned and oldNotifyGUI in step with the panel.
 * While onQuest is set, requests to show are ignored but hides still go through.
 */
using UnityEngine;

public class NotificationGui : bpuGUI {
	public UIPanel notifyPanel;
	public Transform notifyPosition;
	public TweenAlpha notifyTween;
	public Collider notifyCollider;
	
	private bool notifySpawned = false;
	private NotifyGUI oldNotifyGUI;
	
	private bool onQuest = false;

	// Use this for initialization
	void Start () {
		// Hidden until Notify(true).
		notifyPanel.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Shorthand that places the panel at the origin with no source GUI to forward clicks to.
	/// </summary>
	public void Notify(bool isEnabled) {
		Notify(new Vector3(0.0f, 0.0f, 0.0f), isEnabled, null);
	}
	
	public void NotifyOnQuest(bool isEnabled, bool onQuestHere) {
		onQuest = onQuestHere;
		Notify(new Vector3(0.0f, 0.0f, 0.0f), isEnabled, null);
	}
	
	/// <summary>
	/// The panel and the stored GUI change only when visibility actually changes, so a repeated
	/// show keeps the first caller's GUI. The position is set on every call, hides included.
	/// </summary>
	public void Notify(Vector3 thePos, bool isEnabled, NotifyGUI oldGUI) {
		if (onQuest && isEnabled) {
			return;
		}
		
		if (isEnabled != notifySpawned) {
			notifyPanel.enabled = isEnabled;
			notifySpawned = isEnabled;
			if (isEnabled) {
				oldNotifyGUI = oldGUI;
			} else {
				oldNotifyGUI = null;
			}
		}
		notifyPosition.position = thePos;
	}
	
	/// <summary>
	/// The collider is disabled while the tween plays forward and enabled when it plays back.
	/// </summary>
	public void TweenNotify (bool direction) {
		notifyTween.enabled = true;
		notifyTween.Play(direction);
		notifyCollider.enabled = !direction;
	}
	
	public override void UIMessage(GameObject theObject, string eventName) {
		if (eventName == "Click") {
			switch(theObject.name) {
			case "NotifyButton":
				// Does nothing when no GUI is stored, as after Notify(false).
				if (oldNotifyGUI != null) {
					oldNotifyGUI.OnTouchBehavior();
				}
				break;
			
			default:
				break;
			}
		}
	}
}
