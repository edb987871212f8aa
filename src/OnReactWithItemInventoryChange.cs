/*
 * Reacts to an item used on this object. When the given key matches itemKey, it applies each
 * InventoryChangeObject on the object and then calls onReactWithItem; any other key does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(InventoryChangeObject))]
public class OnReactWithItemInventoryChange : MonoBehaviour, IItemReactable
{
    public string itemKey;

    public EmptyDelegate onReactWithItem;

    public delegate void EmptyDelegate();

    public void ReactWithItem(string itemKey)
    {
        if (itemKey.Equals(this.itemKey))
        {
            InventoryChangeObject[] changes = GetComponents<InventoryChangeObject>();

            foreach (InventoryChangeObject change in changes)
            {
                change.ChangeInventory();
            }

            if (onReactWithItem != null)
            {
                onReactWithItem();
            }
        }
    }
}
