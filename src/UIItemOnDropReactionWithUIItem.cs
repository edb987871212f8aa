/*
 * When something is dropped on this item, it passes this item's key to every IItemReactable on the
 * dragged object. It does nothing without a dragged object or an assigned item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof (UIItem))]
public class UIItemOnDropReactionWithUIItem : MonoBehaviour, IDropHandler
{
	private UIItem item;

	void Awake ()
	{
		item = GetComponent <UIItem> ();
	}

	public void OnDrop (PointerEventData eventData)
	{
		var drag = eventData.pointerDrag;

		if (drag == null || item.item == null) {
			return;
		}

		var react = drag.GetComponents<IItemReactable>();

		foreach (var reactable in react) {
			reactable.ReactWithItem(item.item.Key);
		}
	}
}
