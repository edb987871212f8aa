/*
 * Keeps the catalogue of known items and records which ones the player holds as progress flags
 * keyed by item key under the ITEMS_ prefix. Adding checks the key against the catalogue before it
 * sets the flag and raises OnItemAdded and the hint delegate. Removing clears the flag and raises
 * OnItemRemoved. The player's inventory is built by walking the catalogue, so its order follows
 * the catalogue.
 */
using Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    private const string PREFIX_FOR_SERIALIZATION = "ITEMS_";

    public AudioClip defaultPickupSound;

    [SerializeField]
    private List<InventoryItem> items;

    /// <summary>
    /// The events start with an empty handler, so Invoke runs without a null check even when nobody
    /// has subscribed.
    /// </summary>
    public event System.Action<string> OnItemAdded = key => { };
    public event System.Action<string> OnItemRemoved = key => { };
    public delegate void VoidDelegate(string key);
    public VoidDelegate onItemAddedHintChange;
    
    public void Init()
    {
    }

    public InventoryItem GetItemByKey(string key)
    {
        // Returns null when no catalogued item has the key; a null key throws, because Equals is
        // called on it.
        return items.FirstOrDefault(x => key.Equals(x.Key));
    }

    public ReadOnlyCollection<InventoryItem> GetAllExistingItems()
    {
		return items.AsReadOnly();
    }

    public List<InventoryItem> GetAllItemsInPlayerInventory()
    {
        List<InventoryItem> result = new List<InventoryItem>();

        foreach (InventoryItem item in items)
        {
            if (PlayerHasItem(item.Key))
            {
                result.Add(item);
            }
        }

        return result;
    }

    public bool PlayerHasItem(string key)
    {
        return Utils.GetProgressFlag(key, PREFIX_FOR_SERIALIZATION);
    }

    public void AddItemToPlayerInventory(string key)
    {
        if (items.Any(x => key.Equals(x.Key)))
        {
            Utils.SetProgressFlag(key, PREFIX_FOR_SERIALIZATION, true);
            Debug.Log(key + "was added to player inventory");
            OnItemAdded.Invoke(key);
            if(onItemAddedHintChange != null)
            {
                onItemAddedHintChange(key);
            }
        }
        else
        {
            Debug.LogError("Item not found in InventoryManager");
        }
    }

    public void RemoveItemFromPlayerInventory(string key)
    {
        // Clears the flag for any key, whether catalogued or not, and raises OnItemRemoved even if
        // the player did not hold the item.
        Utils.SetProgressFlag(key, PREFIX_FOR_SERIALIZATION, false);
        Debug.Log(key + "was removed to player inventory");
        OnItemRemoved.Invoke(key);
    }

    public void RemoveAllItems()
    {
        List<InventoryItem> itemsForRemove = GetAllItemsInPlayerInventory();

        foreach (InventoryItem item in itemsForRemove)
        {
            RemoveItemFromPlayerInventory(item.Key);
        }
    }
}
