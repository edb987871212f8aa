using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the player's items in its slots, in the order of the inventory's item list; spare slots
/// are hidden.
/// </summary>
public class UIInventory : MonoBehaviour
{
    public GameObject itemPickEffect;

    [SerializeField]
    private List<UIItem> slots;

    private void Start()
    {
        SimpleQuest.Instance.Inventory.OnItemAdded += OnInventoryChanged;
        SimpleQuest.Instance.Inventory.OnItemRemoved += OnInventoryChanged;
        UpdateSlots();
    }

    private void OnDestroy()
    {
        if (SimpleQuest.Instance != null)
        {
            SimpleQuest.Instance.Inventory.OnItemAdded -= OnInventoryChanged;
            SimpleQuest.Instance.Inventory.OnItemRemoved -= OnInventoryChanged;
        }
    }

    private void OnInventoryChanged(string key)
    {
        // Waits a frame, so a slot whose inventory changes are still running (a combination
        // removes, removes, then adds) keeps its item and keys until they are done.
        StartCoroutine(UpdateSlotsNextFrame());
    }

    private IEnumerator UpdateSlotsNextFrame()
    {
        yield return null;
        UpdateSlots();
    }

    private void UpdateSlots()
    {
        List<InventoryItem> items = SimpleQuest.Instance.Inventory.GetAllItemsInPlayerInventory();

        for (int i = 0; i < slots.Count; i++)
        {
            if (i < items.Count)
            {
                slots[i].item = items[i];
                slots[i].gameObject.SetActive(true);
                slots[i].UpdateItem();
            }
            else
            {
                slots[i].gameObject.SetActive(false);
            }
        }
    }
}
