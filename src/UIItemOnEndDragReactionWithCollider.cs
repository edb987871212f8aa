/*
 * Just before a drag ends, it casts a zero-length 2D ray at the pointer's world position. It then
 * passes this item's key to every IItemReactable on the collider hit there.
 */
using UnityEngine;

[RequireComponent (typeof (UIItem))]
[RequireComponent (typeof (UIDragableElement))]
public class UIItemOnEndDragReactionWithCollider : MonoBehaviour,
	IBeforeEndDrag
{
	private UIItem item;

	void Awake ()
	{
		item = GetComponent<UIItem>();
	}

	public void BeforeEndDrag ()
	{
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		if (hit.collider != null) {
			var react = hit.collider.gameObject.GetComponents<IItemReactable>();

			foreach (var reactable in react) {
				reactable.ReactWithItem(item.item.Key);
			}
		}
	}		
}
