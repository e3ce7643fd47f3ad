/*
 * Serializable product entry pairing a store id with its consumable flag.
 */
using UnityEngine;

[System.Serializable]
public class StoreItems {

    public string id;
    public bool isConsumable;
}
