/*
 * When shadows are on, divides the light's starting intensity by 2.7 and turns on hard shadows;
 * otherwise leaves the light unchanged.
 */
using UnityEngine;

public class LightControl : MonoBehaviour
{
	float intensity_mobile;
	Light myLight;

	void Start ()
	{
		myLight = GetComponent<Light>();
		
		intensity_mobile = myLight.intensity;
		
		if (Singleton.useShadows){
			
			myLight.intensity = intensity_mobile/2.7f;
			myLight.shadows = LightShadows.Hard;
		}
	}
}
