using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
public class OnColliderClickCheckpointChange : MonoBehaviour, IPointerDownHandler
{
    public string checkpointKey;
    public bool checkpointValue = true;

    public void ChangeCheckpoint()
    {
        SimpleQuest.Instance.Checkpoints.SetCheckpoint(checkpointKey, checkpointValue);
    }

    /// <summary>
    /// A pickup on the same object changes the checkpoint itself once the item is taken.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GetComponent<OnColliderClickInventoryChange>() == null)
        {
            ChangeCheckpoint();
        }
    }
}
