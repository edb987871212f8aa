/*
 * Tests the inventory from pickup to use through the World base class's helpers. Each test builds
 * its objects with InventoryPrefab, Inventory, Pickup or Make, advances the engine with Steps, and
 * then checks the InventoryManager's items, the UIItem slots and any DestroyAfterTime objects left
 * behind. Clicks go through Engine.Click and drags through Drag, and all timing is counted in
 * steps. The last test resets the engine to check how SimpleQuest finds or builds its managers.
 */
using System.Linq;
using Custom;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : World
{
    /// <summary>
    /// Read through SimpleQuest.Instance on every access, so after Engine.Reset it reaches
    /// whichever quest exists at that point rather than a stale manager.
    /// </summary>
    private static InventoryManager Items { get { return SimpleQuest.Instance.Inventory; } }

    [Fact]
    public void ClickingAnItemFliesItIntoTheInventoryAndASlot()
    {
        InventoryPrefab("rope");
        UIInventory inventory = Inventory(1);
        OnColliderClickInventoryChange rope = Pickup("rope");
        Steps(1);

        // Timeline asserted below: at the click the pickup sound plays and Sound and PickEffect
        // appear, but the rope is not yet owned; after one step the rope sits at (0, 6, 0), after
        // two it is owned, after three the first slot shows its sprite and only PickEffect is
        // left, and after four nothing is left.
        Assert.Contains("[sound] pickup", Output(() => Engine.Click(rope.gameObject)));
        Assert.Equal(new[] { "Sound", "PickEffect" }, Utils.GetAllObjectsInScene<DestroyAfterTime>().Select(d => d.name));
        Assert.False(Items.PlayerHasItem("rope"));
        Steps(1);
        Assert.Equal(new Vector3(0, 6, 0), rope.transform.position);
        Steps(1);
        Assert.True(Items.PlayerHasItem("rope"));
        Steps(1);
        UIItem slot = inventory.GetComponentsInChildren<UIItem>(true)[0];
        Assert.Equal("rope", slot.GetComponent<Image>().sprite.name);
        Assert.True(slot.gameObject.activeSelf);
        Assert.Equal(new[] { "PickEffect" }, Utils.GetAllObjectsInScene<DestroyAfterTime>().Select(d => d.name));
        Steps(1);
        Assert.Empty(Utils.GetAllObjectsInScene<DestroyAfterTime>());
    }

    [Fact]
    public void WithoutTheFlightTheItemIsTakenAtOnce()
    {
        InventoryPrefab("rope");
        Inventory(1);
        OnColliderClickInventoryChange rope = Pickup("rope");
        // With the flight skipped, the click alone must add the item, and the rope never moves
        // from the origin.
        rope.ignoreItemPickAnimation = true;
        Steps(1);

        Engine.Click(rope.gameObject);
        Assert.True(Items.PlayerHasItem("rope"));
        Assert.Equal(Vector3.zero, rope.transform.position);
    }

    [Fact]
    public void DroppingASlotOnItsPartnerCombinesThem()
    {
        InventoryPrefab("rope+hook=grapple", "hook", "grapple");
        UIItem[] slots = Inventory(3).GetComponentsInChildren<UIItem>(true);
        Steps(1);
        Items.AddItemToPlayerInventory("rope");
        Items.AddItemToPlayerInventory("hook");
        Steps(1);
        InventoryAnimationController.Instance.OpenInventory();

        // Slot 0 holds rope and slot 1 holds hook; dropping one on the other leaves only grapple,
        // snaps the dragged slot back to its local origin and first sibling place, and keeps the
        // inventory open, while the slots themselves refresh one step later.
        Drag(slots[0], new Vector3(1, 0, 0), slots[1].gameObject);
        Assert.Equal(new[] { "grapple" }, Items.GetAllItemsInPlayerInventory().Select(i => i.Key));
        Assert.Equal(Vector3.zero, slots[0].transform.localPosition);
        Assert.Equal(0, slots[0].transform.GetSiblingIndex());
        Assert.True(InventoryAnimationController.Instance.invOpened);
        Steps(1);
        Assert.Equal("grapple", slots[0].item.Key);
        Assert.False(slots[1].gameObject.activeSelf);

        // The hook has no partner of its own: dropping it on the grapple changes nothing.
        Items.AddItemToPlayerInventory("hook");
        Steps(1);
        Drag(slots[0], Vector3.zero, slots[1].gameObject);
        // The list is newest first: the hook was added after the grapple, just as rope follows key
        // in the add and remove test.
        Assert.Equal(new[] { "hook", "grapple" }, Items.GetAllItemsInPlayerInventory().Select(i => i.Key));
    }

    [Fact]
    public void DraggingASlotOntoAnObjectUsesTheItemThereAndClosesTheInventory()
    {
        InventoryPrefab("key");
        UIItem slot = Inventory(1).GetComponentsInChildren<UIItem>(true)[0];
        // Make takes the object's name and then pairs of field name and value.
        InventoryChangeObject door = Make<InventoryChangeObject>("Door", "key", "key", "action", InventoryItemAction.REMOVE);
        door.transform.position = new Vector3(5, 0, 0);
        door.gameObject.AddComponent<BoxCollider2D>();
        door.gameObject.AddComponent<OnReactWithItemInventoryChange>().itemKey = "key";
        Steps(1);
        Items.AddItemToPlayerInventory("key");
        Steps(1);
        InventoryAnimationController.Instance.OpenInventory();

        // The door's 1 by 1 box around (5, 0) spans 4.5 to 5.5 in x and -0.5 to 0.5 in y, so this
        // drop at x 3 misses, and the next one at (5.4, 0.4) lands on it.
        Drag(slot, new Vector3(3, 0, 0), null);
        Assert.True(Items.PlayerHasItem("key"));
        Assert.True(InventoryAnimationController.Instance.invOpened);

        Drag(slot, new Vector3(5.4f, 0.4f, 0), null);
        Assert.False(Items.PlayerHasItem("key"));
        Assert.False(InventoryAnimationController.Instance.invOpened);
        Assert.False(slot.gameObject.activeInHierarchy);
        Assert.Equal(Vector3.zero, slot.transform.localPosition);
    }

    [Fact]
    public void TheInventoryOpensAndCloses()
    {
        GameObject panel = Inventory(1).GetComponentsInChildren<UIItem>(true)[0].transform.parent.gameObject;
        InventoryAnimationController.Instance.OpenInventory();
        Assert.True(panel.activeSelf && InventoryAnimationController.Instance.invOpened);
        InventoryAnimationController.Instance.CloseInventory();
        Assert.False(panel.activeSelf || InventoryAnimationController.Instance.invOpened);
    }

    [Fact]
    public void TheInventoryAddsRemovesAndFindsItemsByKey()
    {
        InventoryPrefab("rope", "hook", "key");
        string raised = "";
        Items.OnItemAdded += key => raised += "+" + key;
        Items.OnItemRemoved += key => raised += "-" + key;

        Items.AddItemToPlayerInventory("key");
        Items.AddItemToPlayerInventory("rope");
        Items.AddItemToPlayerInventory("sword");
        // sword is in no prefab, so adding it raises no event and it is not held.
        Assert.Equal("+key+rope", raised);
        Assert.False(Items.PlayerHasItem("sword"));
        Assert.Equal(new[] { "rope", "key" }, Items.GetAllItemsInPlayerInventory().Select(i => i.Key));
        Assert.Equal("hook", Items.GetItemByKey("hook").Key);
        Assert.Null(Items.GetItemByKey("sword"));
        Assert.Equal(3, Items.GetAllExistingItems().Count);

        Items.RemoveItemFromPlayerInventory("rope");
        Assert.False(Items.PlayerHasItem("rope"));
        Items.AddItemToPlayerInventory("hook");
        Items.RemoveAllItems();
        // RemoveAllItems reports each held item, hook before key, newest first.
        Assert.Equal("+key+rope-rope+hook-hook-key", raised);
        Assert.Empty(Items.GetAllItemsInPlayerInventory());
    }

    [Fact]
    public void SimpleQuestBuildsItsManagersOnce()
    {
        InventoryPrefab("rope");
        SimpleQuest quest = SimpleQuest.Instance;
        Assert.Same(quest, SimpleQuest.Instance);
        Assert.Equal(new[] { "SimpleQuest", "Checkpoints", "InventoryManager", "rope", "Scenes", "Dialogs" },
            quest.GetComponentsInChildren<Transform>(true).Select(t => t.name));
        Assert.NotNull(quest.Inventory.GetItemByKey("rope"));

        Engine.Reset();
        GameObject placed = new GameObject("Quest");
        // The quest object is switched on only once its own InventoryManager child is attached,
        // and SimpleQuest must use that child instead of building one.
        placed.SetActive(false);
        InventoryManager own = new GameObject("OwnInventory").AddComponent<InventoryManager>();
        own.transform.parent = placed.transform;
        placed.AddComponent<SimpleQuest>();
        placed.SetActive(true);
        Assert.Same(own, SimpleQuest.Instance.Inventory);

        Engine.Reset();
        // With no inventory prefab left after the reset, Instance prints this message and falls
        // back to a manager with no items.
        Assert.Contains("InventoryManager was not preconfigure", Output(() => quest = SimpleQuest.Instance));
        Assert.Empty(quest.Inventory.GetAllExistingItems());
    }
}
