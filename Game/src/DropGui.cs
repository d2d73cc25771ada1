using UnityEngine;

//Used specifically by the Infinite Level GUI to display the items that the player gets every so often.
public class DropGui : bpuGUI {

	public TweenPosition[] itemTweens;
	public UILabel[] itemLabels;
	public UISprite[] itemSprites;
	public bool[] beingUsed = new bool[4];
	private float itemTimer = 3f;
	
	private bool isTiming = false;
	
	// Use this for initialization
	void Start () {
		itemTimer = 3f;
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down only while a popup is showing; otherwise every frame resets the timer and
		// closes any open popups.
		if(itemTimer > 0f && isTiming)
		{
			itemTimer -= Time.deltaTime;
		}
		else
		{
			itemTimer = 3f;
			isTiming = false;
			CloseAllPopups();
		}
	}
	
	public void ItemPopup(string theMessage, string theIcon)
	{
		// Each call fills only the first free slot of the four; when all four are in use the
		// message is dropped but the timer still restarts.
		bool hasChanged = false; //Allows for only one item in the queue to be put into view
		for(int i = 0; i < 4; i++)
		{
			if(!beingUsed[i] && !hasChanged)
			{
				beingUsed[i] = true;
				hasChanged = true; //Makes sure we don't override previous items
				itemLabels[i].text = theMessage;
				itemSprites[i].spriteName = theIcon;
				itemTweens[i].enabled = true;
				itemTweens[i].Play(true);
			}
		}
		
		// Any new pickup gives every open popup a fresh 3 seconds.
		itemTimer = 3f;
		isTiming = true;
	}
	
	//Closes any remaining popups when the timer runs down
	private void CloseAllPopups()
	{
		for(int i = 0; i < 4; i ++)
		{
			if(beingUsed[i])
			{
				// Plays the tween backwards to slide the popup out and frees the slot for reuse.
				itemTweens[i].Play(false);
				beingUsed[i] = false;
			}
		}
	}
}
