using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds each test's scene in code, as a scene file would, and does the engine's part.
/// </summary>
public abstract class World
{
    protected World()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Adds T to a new object, its serialized fields (name, value pairs) set before its Awake.
    /// </summary>
    protected static T Make<T>(string name, params object[] fields) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Inspector.Set(component, (string)fields[i], fields[i + 1]);
        }
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// Registers the InventoryManager prefab; an item is "key" or "key+partner=result".
    /// </summary>
    protected static void InventoryPrefab(params string[] items)
    {
        List<InventoryItem> list = new List<InventoryItem>();
        foreach (string item in items)
        {
            string[] parts = (item + "+=").Split('+', '=');
            list.Add(Make<InventoryItem>(parts[0], "key", parts[0], "icon", new Sprite { name = parts[0] },
                "canCombine", parts[1] != "", "combineItemKey", parts[1], "resultItemKey", parts[2]));
        }
        InventoryManager manager = Make<InventoryManager>("InventoryManager", "items", list, "defaultPickupSound", Clip("pickup", 0.5f));
        list.ForEach(i => i.transform.parent = manager.transform);
        Resources.Add("Prefabs/InventoryManager", manager.gameObject);
    }

    /// <summary>
    /// A camera and the inventory interface: UIInventory tagged "Inventory" with the slots in the
    /// closed panel of an InventoryAnimationController.
    /// </summary>
    protected static UIInventory Inventory(int slotCount)
    {
        new GameObject("Camera").AddComponent<Camera>();
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        List<UIItem> slots = new List<UIItem>();
        for (int i = 0; i < slotCount; i++)
        {
            GameObject slot = new GameObject("Slot" + i);
            slot.transform.parent = panel.transform;
            slot.transform.localPosition = new Vector3(i, 0, 0);
            slots.Add(slot.AddComponent<UIItem>());
        }
        GameObject effect = new GameObject("PickEffect");
        Resources.Add("Effects/Pick", effect);
        UIInventory inventory = Make<UIInventory>("Inventory", "itemPickEffect", effect, "slots", slots);
        inventory.gameObject.tag = "Inventory";
        panel.transform.parent = inventory.transform;
        Make<InventoryAnimationController>("InventoryAnimation", "inventoryPanel", panel);
        return inventory;
    }

    protected static OnColliderClickInventoryChange Pickup(string key)
    {
        GameObject go = new GameObject(key);
        go.AddComponent<BoxCollider2D>();
        InventoryChangeObject change = go.AddComponent<InventoryChangeObject>();
        change.key = key;
        return go.AddComponent<OnColliderClickInventoryChange>();
    }

    protected static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    /// <summary>
    /// Drags the slot to the point and lets it go there, over dropOn where it is given.
    /// </summary>
    protected static void Drag(UIItem slot, Vector3 to, GameObject dropOn)
    {
        PointerEventData data = Engine.DragTo(slot.gameObject, to);
        Assert.Equal(to, slot.transform.position);
        Engine.Drop(data, dropOn);
    }

    protected static void Steps(int count, float deltaTime = 0.25f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(deltaTime);
        }
    }

    /// <summary>
    /// What the action prints: the stand-in's audio device prints each sound played.
    /// </summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
