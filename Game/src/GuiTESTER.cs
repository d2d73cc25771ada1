using UnityEngine;

public class GuiTESTER : MonoBehaviour {

	public GameObject texturedObject;
	private Texture2D bigTexture;
	private Texture2D objectTexture;
	private Color[] smallColor;
	private Rect textureRect;
	private Texture smallTexture;

	void  Start (){
		// set up a clone of the textured object for calculating that textures location based on UVs
		GameObject cloneTextureCalc = Instantiate(texturedObject,transform.position,transform.rotation) as GameObject;
		// set up the big texture.
		bigTexture = texturedObject.renderer.material.mainTexture as Texture2D;
		// The UVs come from the instantiated clone, so reading its mesh leaves the source object's
		// shared mesh untouched.
		Vector2[] uv_clone = cloneTextureCalc.GetComponent<MeshFilter>().mesh.uv;
		Destroy(cloneTextureCalc);
		// calculate the Rect based on the UVs
		int rectX = Mathf.FloorToInt(uv_clone[0].x * bigTexture.width);
		int rectY = Mathf.FloorToInt(uv_clone[0].y * bigTexture.height);
		int rectWidth = Mathf.FloorToInt(uv_clone[3].x * bigTexture.width - rectX);
		int rectHeight = Mathf.FloorToInt(uv_clone[3].y * bigTexture.height - rectY);
		textureRect = new Rect(rectX,rectY,rectWidth,rectHeight);
			
		// get the colours we want for our new texture...
		smallColor = bigTexture.GetPixels(rectX, rectY,rectWidth,rectHeight,0);
		
		// create our new texture, and populate it with the correct colored pixels.
		objectTexture = new Texture2D(rectWidth,rectHeight);
		// SetPixels needs exactly width*height colours. That holds here because the array and the
		// texture share the same rect.
		objectTexture.SetPixels(smallColor);
		
		// apply the pixel changes made.
		objectTexture.Apply();
		
		// set the texture.
		smallTexture = objectTexture;
	}
	/// <summary>
	/// The label is drawn at the top-left corner at the cropped size, so the crop can be checked by
	/// eye.
	/// </summary>
	void OnGUI(){
		// draw the texture. done.
		GUI.Label(new Rect(0,0,textureRect.width,textureRect.height),smallTexture);
	}
}
