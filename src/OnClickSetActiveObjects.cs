/*
 * On a pointer down over its 2D collider, invokes the optional OnPress callback and then activates
 * one inspector-set list of objects and deactivates another. Activation runs first, so an object
 * in both lists ends up inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
public class OnClickSetActiveObjects : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private List<GameObject> onClickActivateObjects;
    [SerializeField]
    private List<GameObject> onClickDisactivateObjects;

    public EmptyDelegate OnPress;

    public delegate void EmptyDelegate();

    public void OnPointerDown(PointerEventData eventData)
    {
        if(OnPress != null)
        {
            OnPress.Invoke();
        }

        foreach (GameObject go in onClickActivateObjects)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in onClickDisactivateObjects)
        {
            go.SetActive(false);
        }
    }
}
