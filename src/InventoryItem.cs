/*
 * Holds the inspector-set data for one inventory item: its key, its icon, and the combine rule
 * naming the item it combines with and the item that results. The properties expose these fields
 * read-only.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    [SerializeField]
    private string key;
    [SerializeField]
    private Sprite icon;
    [SerializeField]
    private bool canCombine;
    [SerializeField]
    private string combineItemKey;
    [SerializeField]
    private string resultItemKey;

    public string Key { get { return key; } }
    public Sprite Icon { get { return icon; } }
    public bool CanCombine { get { return canCombine; } }
    public string CombineItemKey { get { return combineItemKey; } }
    public string ResultItemKey { get { return resultItemKey; } }
}
