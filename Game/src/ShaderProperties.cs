/*
 * Serializable pair of a shader property name and a flag for whether to mark it as normal.
 */
using UnityEngine;

[System.Serializable]
public class ShaderProperties {
	
	public bool markAsNormal;
	public string propertyName;
	
	public ShaderProperties(bool normal, string name){
		markAsNormal = normal;
		propertyName = name;
	}
	
}
