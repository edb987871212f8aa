/*
 * On a pointer down over its 2D collider, invokes the optional OnReact callback and then has the
 * required SceneLoadByName on the same object load its scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(SceneLoadByName))]
public class OnColliderClickLoadScene : MonoBehaviour, IPointerDownHandler
{
    public delegate void VoidDelegate();

    public VoidDelegate OnReact;

    private void ClickPress()
    {
        GetComponent<SceneLoadByName>().Load();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnReact != null)
        {
            OnReact();
        }

        ClickPress();
    }
}
