/*
 * Lets a UI element be dragged with the pointer and then snap back. On begin drag it records its
 * local position and sibling index, stops blocking raycasts and moves to the front. On end drag it
 * first calls every IBeforeEndDrag on the same object, then restores position, raycast blocking
 * and sibling order.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragableElement : MonoBehaviour,
	IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// Both events start with empty delegates, so Invoke works when nobody has subscribed.
	/// </summary>
	public event Action onBeginDrag = () => { };
	public event Action OnEndDragging = () => { };
	public bool IsDragging { get; private set; }

	private Vector3 startPos;
	private int startSiblingIndex;
	private CanvasGroup cg;

	void Awake ()
	{
		cg = GetComponent<CanvasGroup>();
		if (cg == null) {
			cg = gameObject.AddComponent<CanvasGroup>();
		}

		cg.blocksRaycasts = true;
	}

	void OnEnable() {
		startPos = transform.localPosition;
		startSiblingIndex = transform.GetSiblingIndex();
	}

	void OnDisable() {
		transform.localPosition = startPos;
		cg.blocksRaycasts = true;
		transform.SetSiblingIndex(startSiblingIndex);
	}
		
	public void OnBeginDrag (PointerEventData eventData)
	{
		startPos = transform.localPosition;
		// With raycasts passing through, drop targets beneath the dragged element receive OnDrop.
		cg.blocksRaycasts = false;
		startSiblingIndex = transform.GetSiblingIndex();
		transform.SetAsLastSibling();
		IsDragging = true;
		onBeginDrag.Invoke();
	}

	public void OnDrag (PointerEventData eventData)
	{
		transform.position = Input.mousePosition;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		// These handlers run before the position is restored, so the pointer is still at the drop
		// point.
		var handlers = GetComponents<IBeforeEndDrag>();

		foreach (var handler in handlers) {
			handler.BeforeEndDrag();
		}

		transform.localPosition = startPos;
		cg.blocksRaycasts = true;
		transform.SetSiblingIndex(startSiblingIndex);
		IsDragging = false;
		OnEndDragging.Invoke();
	}		
}
