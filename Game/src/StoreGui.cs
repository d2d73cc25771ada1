using UnityEngine;

/// <summary>
/// The in-app store panel on guiObject. It only opens and closes; nothing is sold here. Closed
/// with the flags of a customizer panel, it brings that panel (upgrade or buy) back.
/// </summary>
public class StoreGui : bpuGUI {

	public TweenPosition storeTween;
	public GameObject closeButton;

	static public bool storeOpen = false;

	private bool openedFromUpgrade;
	private bool openedFromBuy;

	public void ActivateStore (bool fromUpgrade, bool fromBuy, bool open) {
		storeOpen = open;
		storeTween.enabled = true;
		storeTween.Play(open);

		if (open) {
			openedFromUpgrade = fromUpgrade;
			openedFromBuy = fromBuy;
		} else {
			CustomizeGui customize = GetComponent<CustomizeGui>();
			if (customize != null) {
				if (fromUpgrade) {
					customize.ActivateUpgradePanel(true);
				} else if (fromBuy) {
					customize.ActivateBuyPanel(true);
				}
			}
		}
	}

	public override void UIMessage (GameObject theObject, string eventName) {
		if (eventName == "Click" && theObject == closeButton && storeOpen) {
			ActivateStore(openedFromUpgrade, openedFromBuy, false);
		}
	}
}
