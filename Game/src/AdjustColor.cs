/*
 * Tints every renderer in the object's hierarchy, its own included, with newColor or the scene fog
 * colour. This runs at Start and again whenever an OnSpawned message arrives. With keepInitColor
 * set, the root renderer's colour is captured after the tint, and Update puts it back whenever it
 * changes.
 */
using UnityEngine;

public class AdjustColor : MonoBehaviour {
	
	public Color newColor;
	public bool SetToFogColor = false;
	Color initColor;
    public bool keepInitColor = false;

	// Use this for initialization
	void OnSpawned () {
		
		if (SetToFogColor) {
			newColor = RenderSettings.fogColor;
		}
		
		Transform[] childParts = GetComponentsInChildren<Transform>();
		
		foreach (Transform child in childParts) {

			if(child.renderer != null) {
				child.gameObject.renderer.material.color = newColor;
			}
			
		}

        // Captured after the loop has already set the root to newColor, so Update holds the root
        // at newColor.
        if (keepInitColor && gameObject.renderer != null)
        {
            initColor = gameObject.renderer.material.color;
        }
		
	}

    // Use this for initialization
    void Start()
    {

        if (SetToFogColor)
        {
            newColor = RenderSettings.fogColor;
        }

        Transform[] childParts = GetComponentsInChildren<Transform>();

        foreach (Transform child in childParts)
        {

            if (child.renderer != null)
            {
                child.gameObject.renderer.material.color = newColor;
            }

        }

        if (keepInitColor && gameObject.renderer != null)
        {
            initColor = gameObject.renderer.material.color;
        }

    }

    void Update()
    {
        if (keepInitColor && gameObject.renderer != null)
        {
            if (renderer.material.color != initColor)
            {
                renderer.material.color = initColor;
            }
        }
    }
}
