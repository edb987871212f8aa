// The start: does the engine's part (builds the scenes in code, runs frames, sends clicks and drags
// as the event system would) and plays one short session of the kit.
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state is static: BuildRoom and the MainMenu builder fill these fields, and Main reads them
/// between frames, so the Room must be built before any step uses them.
/// </summary>
public static class Program
{
    /// <summary>
    /// The four inventory slots in creation order. UIInventory gets this same list, and SlotOf and
    /// Show read the slots' state back from it.
    /// </summary>
    private static readonly List<UIItem> slots = new List<UIItem>();
    private static CanvasGroup fade;
    private static UIDialog dialog;
    private static PauseMenuController pause;
    private static UIInterfaceController ui;
    /// <summary>
    /// Filled in the order Pickup is called, so index 0 is the rope.
    /// </summary>
    private static readonly List<GameObject> pickups = new List<GameObject>();
    private static GameObject door, menu, startMenu;
    private static Button continueButton;

    // Adds T to a new object, its serialized fields (name, value pairs) set before its Awake.
    private static T Make<T>(string name, GameObject parent, params object[] fields) where T : Component
    {
        GameObject go = new GameObject(name);
        // The object starts inactive so that AddComponent does not yet run Awake. The fields are
        // set first, and SetActive(true) then wakes the component. Under an inactive parent, such
        // as the slots' panel, Awake waits until that parent is activated.
        go.SetActive(false);
        go.transform.parent = parent?.transform;
        T component = go.AddComponent<T>();
        // Fields come in name, value pairs. An odd count makes fields[i + 1] throw, and a name
        // that is not a serialized field of T throws MissingFieldException.
        for (int i = 0; i < fields.Length; i += 2) Inspector.Set(component, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return component;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// 500 samples at 1000 Hz on one channel give a clip of 0.5 seconds.
    /// </summary>
    private static AudioClip Sound(string name) { return AudioClip.Create(name, 500, 1, 1000, false); }

    private static void Pickup(string key, float x)
    {
        InventoryChangeObject change = Make<InventoryChangeObject>(key, null, "key", key);
        change.transform.position = new Vector3(x, 0, 0);
        // Engine.Click sends a click to each pointer-down handler on the object, so every click
        // component added here receives it.
        change.gameObject.AddComponent<BoxCollider2D>();
        change.gameObject.AddComponent<OnColliderClickInventoryChange>();
        pickups.Add(change.gameObject);
    }

    private static void BuildInventoryPrefab()
    {
        List<InventoryItem> items = new[] { "rope+hook=grapple", "hook", "grapple", "key" }.Select(item =>
        {
            // Each entry reads key+combineWith=result, and appending "+=" guarantees at least
            // three parts. Example: "rope+hook=grapple+=" splits into rope, hook, grapple and two
            // empty parts. "hook+=" gives hook and two empty parts, so canCombine is false.
            string[] parts = (item + "+=").Split('+', '=');
            return Make<InventoryItem>(parts[0], null, "key", parts[0], "icon", new Sprite { name = parts[0] },
                "canCombine", parts[1] != "", "combineItemKey", parts[1], "resultItemKey", parts[2]);
        }).ToList();
        InventoryManager manager = Make<InventoryManager>("InventoryManager", null, "items", items, "defaultPickupSound", Sound("pickup"));
        // Parenting the items under the manager puts them in its tree. A copy of the prefab then
        // gets copies of the items, and its list points to those copies.
        items.ForEach(i => i.transform.parent = manager.transform);
        // Once registered under a path, the manager and the pick effect belong to no scene.
        Resources.Add("Prefabs/InventoryManager", manager.gameObject);
        Resources.Add("Effects/Pick", new GameObject("PickEffect"));
    }

    private static void BuildRoom()
    {
        new GameObject("Camera").AddComponent<Camera>();
        GameObject root = Make<DontDestroy>("Interface", null).gameObject;
        GameObject main = Child("MainCanvas", root);
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        // The panel is inactive and not yet in the interface, so the slots stay unwoken until
        // OpenInventory activates it.
        for (int i = 0; i < 4; i++) slots.Add(Make<UIItem>("Slot" + i, panel));
        GameObject inventory = Make<UIInventory>("Inventory", main, "itemPickEffect", Resources.Load("Effects/Pick", typeof(GameObject)), "slots", slots).gameObject;
        inventory.tag = "Inventory";
        panel.transform.parent = inventory.transform;
        Make<InventoryAnimationController>("InventoryAnimation", inventory, "inventoryPanel", panel);
        dialog = Make<UIDialog>("Dialog", main);
        // These are set after UIDialog's Awake has run inside Make, but before its Start, which
        // waits for the next Engine.Step.
        Inspector.Set(dialog, "message", Make<Text>("Text", dialog.gameObject));
        Inspector.Set(dialog, "hideButton", Make<Button>("Close", dialog.gameObject));
        // FadeScreen requires a CanvasGroup, so one is attached along with it. Alpha 0 makes the
        // screen start clear.
        fade = Make<FadeScreen>("Fade", root).GetComponent<CanvasGroup>();
        fade.alpha = 0;
        menu = Child("PauseMenu", root);
        menu.SetActive(false);
        pause = Make<PauseMenuController>("Pause", root, "menu", menu);
        ui = Make<UIInterfaceController>("UI", root, "startMenuCanvas", startMenu = Child("StartMenu", root), "mainCanvas", main,
            "pauseMenuBack", menu, "fadeScreen", fade.gameObject, "inventory", inventory, "inventoryHidePos", new Vector3(0, 10, 0));
        ui.HideMenuCanvas();

        Pickup("rope", -2);
        // The rope's object also carries OnColliderClickInventoryChange, so this component's own
        // pointer-down handler does nothing.
        pickups[0].AddComponent<OnColliderClickCheckpointChange>().checkpointKey = "found_rope";
        Pickup("hook", -1);
        Pickup("key", 1);

        // The door is set up around the item key "key": an inventory change with REMOVE, a
        // reaction that sets door_open, a creak sound, and a load of Garden on click.
        door = Make<InventoryChangeObject>("Door", null, "key", "key", "action", InventoryItemAction.REMOVE).gameObject;
        door.transform.position = new Vector3(5, 0, 0);
        door.AddComponent<BoxCollider2D>();
        door.AddComponent<OnReactWithItemInventoryChange>().itemKey = "key";
        OnReactWithItemCheckpointChange unlock = door.AddComponent<OnReactWithItemCheckpointChange>();
        unlock.itemKey = "key";
        unlock.checkpointKey = "door_open";
        door.AddComponent<OnItemReactSoundPlay>().sounds.Add(Sound("creak"));
        Inspector.Set(door.AddComponent<SceneLoadByName>(), "sceneName", "Garden");
        door.AddComponent<OnColliderClickLoadScene>();
    }

    private static void Steps(int count)
    {
        // Each frame lasts 0.25 seconds, so Steps(2) is half a second and Steps(12) is three
        // seconds.
        for (int i = 0; i < count; i++) Engine.Step(0.25f);
    }

    /// <summary>
    /// First throws when no active slot holds that key. UIInventory refreshes its slots a frame
    /// after each change, so at least one step must run before this is called.
    /// </summary>
    private static UIItem SlotOf(string key) { return slots.First(s => s.gameObject.activeSelf && s.item.Key == key); }

    private static void Show(string step)
    {
        // Prints one line of state: a hidden slot shows as "-", and only the two checkpoints this
        // session uses are listed.
        CheckpointManager checkpoints = SimpleQuest.Instance.Checkpoints;
        Console.WriteLine("== " + step);
        Console.WriteLine("   scene " + SceneManager.GetActiveScene().name
            + " | items " + string.Join(" ", SimpleQuest.Instance.Inventory.GetAllItemsInPlayerInventory().Select(i => i.Key))
            + " | slots " + string.Join(" ", slots.Select(s => s.gameObject.activeSelf ? s.GetComponent<Image>().sprite.name : "-"))
            + " | inventory " + (InventoryAnimationController.Instance.invOpened ? "open" : "closed")
            + " | checkpoints " + string.Join(" ", new[] { "found_rope", "door_open" }.Where(checkpoints.GetCheckpoint))
            + " | fade " + fade.alpha
            + (dialog.gameObject.activeSelf ? " | dialog \"" + dialog.GetComponentInChildren<Text>().text + "\"" : "")
            + (menu.activeSelf ? " | pause menu" : "") + (startMenu.activeSelf ? " | start menu" : ""));
    }

    public static int Main()
    {
        // The prefab and the pick effect must be registered before the Room is built, since
        // BuildRoom loads the effect by its path.
        BuildInventoryPrefab();
        SceneManager.AddScene("MainMenu", () =>
        {
            continueButton = Make<Button>("Continue", null);
            continueButton.onClick.AddListener(() => SimpleQuest.Instance.Scenes.LoadLastOrDefaultScene("Room", 0.5f));
        });
        SceneManager.AddScene("Room", BuildRoom);
        SceneManager.AddScene("Garden", () => new GameObject("Garden"));

        // The load is only queued here. Engine.Step runs pending loads, and the two frames let the
        // new objects start.
        SimpleQuest.Instance.Scenes.LoadScene("Room", false);
        Steps(2);
        Show("the room is loaded");

        // All three pickups are clicked within the same frame.
        pickups.ForEach(Engine.Click);
        Steps(1);
        Console.WriteLine("   the rope flies to " + pickups[0].transform.position);
        Steps(3);
        Show("the rope, the hook and the key are picked up");

        // Opening the inventory activates the panel, so the slots are awake before they are
        // dragged.
        InventoryAnimationController.Instance.OpenInventory();
        // DragTo runs before the hook's slot is looked up for the drop, and both lookups need the
        // refreshed slots.
        Engine.Drop(Engine.DragTo(SlotOf("rope").gameObject, SlotOf("hook").transform.position), SlotOf("hook").gameObject);
        Steps(1);
        Show("the rope's slot is dropped on the hook's: they combine");

        // With no drop target, no drop event is sent. Only the end of the drag reaches the key's
        // slot, with the pointer left at the door's position.
        Engine.Drop(Engine.DragTo(SlotOf("key").gameObject, door.transform.position), null);
        Steps(1);
        Show("the key's slot is dragged onto the door");

        SimpleQuest.Instance.Dialogs.Speak("The door is open.");
        Show("the dialog speaks");
        Steps(12);
        Show("three seconds later");

        // At 0.25 seconds a frame and FadeScreen's default fadeTime of 0.5, alpha moves by 0.5
        // each frame, so two frames cover the fade.
        Engine.Click(door);
        Steps(2);
        Show("the door is clicked: the screen fades");
        Steps(3);
        Show("the garden is loaded, saved as the last scene");

        pause.OpenMenu();
        Show("paused");
        pause.ExitToMenu();
        Steps(1);
        ui.ShowMenuCanvas();
        Show("exited to the main menu");

        ui.HideMenuCanvas();
        // Invoke calls the listener added when MainMenu was built. Eight frames give the load two
        // seconds.
        continueButton.onClick.Invoke();
        Steps(8);
        Show("continue: back in the last scene");
        return 0;
    }
}
