/*
 * Asset holding a shop item's pickup and mesh objects, its price and its description lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItem : ScriptableObject
{
	public GameObject pickupItem;
	public GameObject itemMesh;
	public int price;
	
	public List<string> description;
}
