/*
 * Applies one add or remove of a keyed item to the player's inventory, then closes the open
 * inventory panel unless the object also reacts to dropped UI items.
 */
using UnityEngine;

public class InventoryChangeObject : MonoBehaviour
{
    public string key;
    public InventoryItemAction action;
    
    public void ChangeInventory()
    {
        // A null or empty key skips the change, but the inventory can still be closed below.
        if (!string.IsNullOrEmpty(key))
        {
            switch (action)
            {
                case InventoryItemAction.ADD:
                    SimpleQuest.Instance.Inventory.AddItemToPlayerInventory(key);
                    break;
                case InventoryItemAction.REMOVE:
                    SimpleQuest.Instance.Inventory.RemoveItemFromPlayerInventory(key);
                    break;
            }
        }

        if (InventoryAnimationController.Instance.invOpened && GetComponent<UIItemOnDropReactionWithUIItem>() == null)
        {
            InventoryAnimationController.Instance.CloseInventory();
        }
    }
}
