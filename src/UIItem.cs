/*
 * Shows an InventoryItem as a draggable icon and sets up the sibling components that react to it.
 * After item is assigned, UpdateItem copies the icon to the Image. For a combinable item it sets
 * the reaction key to the partner item's key and sets up three InventoryChangeObject components:
 * remove this item, remove the partner, then add the result. For other items it clears those keys.
 * When item is null it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[RequireComponent (typeof (Image))]
[RequireComponent (typeof (UIDragableElement))]
[RequireComponent (typeof (OnReactWithItemInventoryChange))]
[RequireComponent (typeof (InventoryChangeObject))]
[RequireComponent (typeof (UIItemOnDropReactionWithUIItem))]
[RequireComponent (typeof (UIItemOnEndDragReactionWithCollider))]
public class UIItem : MonoBehaviour
{
	private Image img;
	private OnReactWithItemInventoryChange reactWithItem;
    private List<InventoryChangeObject> inventoryChangeObjects;

	public InventoryItem item;
	public Vector3 startPos;

	void Awake ()
	{
		startPos = transform.localPosition;
	}

	public void UpdateItem ()
	{
		if (item != null) {
			if (img == null) {
				img = GetComponent<Image>();
			}

			img.sprite = item.Icon;

			if (reactWithItem == null) {
				reactWithItem = GetComponent<OnReactWithItemInventoryChange>();
			}

			if (inventoryChangeObjects == null) {
				// Indices 0 to 2 are written below, so at least three components are ensured; the
				// list is cached, and components added later are not seen.
				inventoryChangeObjects = GetComponents<InventoryChangeObject>().ToList();

				while (inventoryChangeObjects.Count < 3) {
					inventoryChangeObjects.Add(gameObject.AddComponent<InventoryChangeObject>());
				}
			}

			if (item.CanCombine) {
				reactWithItem.itemKey = item.CombineItemKey;

				inventoryChangeObjects[0].action = InventoryItemAction.REMOVE;
				inventoryChangeObjects[1].action = InventoryItemAction.REMOVE;
				inventoryChangeObjects[2].action = InventoryItemAction.ADD;

				inventoryChangeObjects[0].key = item.Key;
				inventoryChangeObjects[1].key = item.CombineItemKey;
				inventoryChangeObjects[2].key = item.ResultItemKey;
			}
			else {
				// Only keys are cleared, so actions set by an earlier combinable item remain.
				reactWithItem.itemKey = string.Empty;

				inventoryChangeObjects[0].key = string.Empty;
				inventoryChangeObjects[1].key = string.Empty;
				inventoryChangeObjects[2].key = string.Empty;
			}

			// Zero vertical offsets put the top and bottom edges on the anchors and keep the
			// horizontal offsets.
			GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, 0);
			GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.x, 0);
		}
	}
}
