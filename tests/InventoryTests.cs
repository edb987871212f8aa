using System.Linq;
using Custom;
using UnityEngine;
using Xunit;

public class InventoryTests : World
{
    [Fact]
    public void ClickingAnItemFliesItIntoTheInventoryAndASlot()
    {
        InventoryPrefab("rope");
        UIInventory inventory = Inventory(1);
        OnColliderClickInventoryChange rope = Pickup("rope");
        Steps(1);

        string sound = Output(() => Click(rope.gameObject));
        Assert.Contains("[sound] pickup", sound);
        Assert.Equal(new[] { "Sound", "PickEffect" }, Utils.GetAllObjectsInScene<DestroyAfterTime>().Select(d => d.name));
        Assert.False(SimpleQuest.Instance.Inventory.PlayerHasItem("rope"));

        Steps(1);
        Assert.Equal(new Vector3(0, 6, 0), rope.transform.position);
        Steps(1);
        Assert.True(SimpleQuest.Instance.Inventory.PlayerHasItem("rope"));
        Steps(1);
        UIItem slot = inventory.GetComponentsInChildren<UIItem>(true)[0];
        Assert.Equal("rope", slot.item.Key);
        Assert.Equal("rope", slot.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(slot.gameObject.activeSelf);
        Assert.Equal(new[] { "PickEffect" }, Utils.GetAllObjectsInScene<DestroyAfterTime>().Select(d => d.name));
        Steps(1);
        Assert.Empty(Utils.GetAllObjectsInScene<DestroyAfterTime>());
    }
}
