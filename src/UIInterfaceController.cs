/*
 * Shows and hides the start menu, main canvas, pause backdrop and inventory panel, with a static
 * Instance naming the first controller to wake. The inventory switches between its position
 * captured at wake and a serialized hidden position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInterfaceController : MonoBehaviour
{

    /// <summary>
    /// Set only by the first controller to wake; later ones leave it unchanged.
    /// </summary>
    public static UIInterfaceController Instance;

    [SerializeField] private GameObject startMenuCanvas;
    [SerializeField] private GameObject mainCanvas;
    [SerializeField] private GameObject pauseMenuBack;
    [SerializeField] private GameObject fadeScreen;
    [SerializeField] private GameObject inventory;

    private Vector3 inventoryStartPos;
    [SerializeField] private Vector3 inventoryHidePos;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }

        // Captured once at wake, so MoveInventoryDefault always returns the panel here; inventory
        // must be assigned.
        inventoryStartPos = inventory.transform.position;
    }

    public void HideMenuCanvas()
    {
        startMenuCanvas.SetActive(false);
    }

    public void ShowMenuCanvas()
    {
        startMenuCanvas.SetActive(true);
        pauseMenuBack.SetActive(false);
    }

    public void ShowMainCanvas()
    {
        mainCanvas.SetActive(true);
    }

    public void HideMainCanvas()
    {
        mainCanvas.SetActive(false);
        // Requires a FadeScreen component on fadeScreen.
        fadeScreen.GetComponent<FadeScreen>().currentCoroutine = null;
    }

    public void MoveInventoryUp()
    {
        inventory.transform.position = inventoryHidePos;
    }
    public void MoveInventoryDefault()
    {
        inventory.transform.position = inventoryStartPos;
    }

}
