/*
 * Shows or hides the inventory panel and records the state in invOpened. The last instance to wake
 * is reachable through the static Instance.
 */
using UnityEngine;

public class InventoryAnimationController : MonoBehaviour
{
    public static InventoryAnimationController Instance;

    public bool invOpened;

    [SerializeField]
    private GameObject inventoryPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void OpenInventory()
    {
        inventoryPanel.SetActive(true);
        invOpened = true;
    }

    public void CloseInventory()
    {
        inventoryPanel.SetActive(false);
        invOpened = false;
    }
}
