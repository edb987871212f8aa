/*
 * Drives other objects from this component's enable state. On enable it activates one list and
 * deactivates another, and on disable it does the same with two separate lists. Null entries are
 * skipped. Within each event activation runs first, so an object listed in both lists ends up
 * inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnEnableDisableSetActiveObjects : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> onEnableActivateObjects;
    [SerializeField]
    private List<GameObject> onEnableDisactivateObjects;
    [SerializeField]
    private List<GameObject> onDisableActivateObjects;
    [SerializeField]
    private List<GameObject> onDisableDisactivateObjects;

    private void OnEnable()
    {
        foreach (GameObject go in onEnableActivateObjects)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in onEnableDisactivateObjects)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        foreach (GameObject go in onDisableActivateObjects)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }

        foreach (GameObject go in onDisableDisactivateObjects)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
}
