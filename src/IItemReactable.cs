/// <summary>
/// Reacts when an inventory item is used on its object.
/// </summary>
public interface IItemReactable
{
    void ReactWithItem(string itemKey);
}
