/*
 * Sets a checkpoint when the configured item is used on its object, then calls OnReact if it is
 * set. Keys compare with ordinal string equality, so case matters, and a null itemKey argument
 * throws.
 */
using UnityEngine;

public class OnReactWithItemCheckpointChange : MonoBehaviour, IItemReactable
{
    public string itemKey;
    public string checkpointKey;
    public bool checkpointValue = true;

    public EmptyDelegate OnReact;

    public delegate void EmptyDelegate();

    public void ReactWithItem(string itemKey)
    {
        // Only the configured item changes the checkpoint; other items are ignored silently.
        if (itemKey.Equals(this.itemKey))
        {
            SimpleQuest.Instance.Checkpoints.SetCheckpoint(checkpointKey, checkpointValue);

            if (OnReact != null)
            {
                OnReact();
            }
        }
    }
}
