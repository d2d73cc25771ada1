/*
 * Draws one skinned button with the immediate-mode GUI and sets Singleton.loadMission when it is
 * clicked. Its position is kept as a percentage of the screen.
 */
using UnityEngine;

public class LoadMission_btn : MonoBehaviour {
	public GUISkin skin;
	public Texture2D btnTexture;
	public float posX;
	public float posY;
	public enum anchorEnum {top,bottom,left,right,none};
	public anchorEnum xAnchor;
	public anchorEnum yAnchor;
	
	private float yCoord;
	private float xCoord;
	public float ySize = 80;
	public float xSize = 80;
	private Rect rect;
	private float menuScroll;
	private Vector2 startClick;
	
	void  Start (){
	}
	
	void  OnGUI (){
		// xAnchor sets the vertical position and yAnchor the horizontal one. Example: a height of
		// 600 with ySize 80 gives posY 86.67, which converts back to y 520, flush with the bottom.
		if (xAnchor == anchorEnum.bottom){
			posY = (Screen.height - ySize)/Screen.height*100;
		}
		else if (xAnchor == anchorEnum.top){
			posY = 0;
		}
		if (yAnchor == anchorEnum.right){
			posX = (Screen.width - xSize)/Screen.width*100;
		}
		else if (yAnchor == anchorEnum.left){
			posX = 0;
		}
		
		GUI.skin = skin;
		GUI.depth = 100;
		yCoord = Screen.height*(posY/100);
		xCoord = Screen.width*(posX/100);
		
		rect = new Rect(xCoord,yCoord,xSize,ySize);
		if (GUI.Button(rect, string.Empty, "ButtonYes")){
			Singleton.loadMission = true;
		}
	}
}
