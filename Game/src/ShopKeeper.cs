/*
 * Holds a list of ShopItem entries; no behaviour is defined here.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoSerializer;

public class ShopKeeper : MonoBehaviour {

    public List<ShopItem> inventory;
}
