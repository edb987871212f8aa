/*
 * Tests checkpoints, scene loading with its fade, the saved last scene, the pause menu, the
 * interface controller and DontDestroy, all against the stub SceneManager. The constructor
 * registers three scenes that each build one named object. Scene reads the active scene's name,
 * which stays Untitled until a load completes in a later step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : World
{
    private static string Scene { get { return SceneManager.GetActiveScene().name; } }
    private static CheckpointManager Checkpoints { get { return SimpleQuest.Instance.Checkpoints; } }

    /// <summary>
    /// xUnit builds a new instance for each test, so the scenes are registered again before every
    /// test.
    /// </summary>
    public SceneTests()
    {
        SceneManager.AddScene("Room", () => new GameObject("Table"));
        SceneManager.AddScene("Garden", () => new GameObject("Tree"));
        SceneManager.AddScene("MainMenu", () => new GameObject("Title"));
    }

    [Fact]
    public void CheckpointsChangeOnAClickAPickupAndAnItemUsedOnAnObject()
    {
        InventoryPrefab("key");
        Inventory(1);
        OnColliderClickCheckpointChange lever = Make<OnColliderClickCheckpointChange>("Lever", "checkpointKey", "lever");
        OnColliderClickInventoryChange key = Pickup("key");
        key.gameObject.AddComponent<OnColliderClickCheckpointChange>().checkpointKey = "found_key";
        OnReactWithItemCheckpointChange door = Make<OnReactWithItemCheckpointChange>("Door", "itemKey", "key", "checkpointKey", "door_open");
        door.gameObject.AddComponent<OnItemReactSoundPlay>().sounds.Add(Clip("creak", 0.5f));
        Steps(1);

        Engine.Click(lever.gameObject);
        Assert.True(Checkpoints.GetCheckpoint("lever"));
        Engine.Click(key.gameObject);
        // The pickup's checkpoint is set only after two steps, while the lever's is set by the
        // click itself.
        Assert.False(Checkpoints.GetCheckpoint("found_key"));
        Steps(2);
        Assert.True(Checkpoints.GetCheckpoint("found_key"));

        // A wrong item plays nothing and sets no checkpoint; the right one plays creak and sets
        // door_open.
        Assert.Equal("", Output(() => door.ReactWithItem("rope")));
        Assert.False(Checkpoints.GetCheckpoint("door_open"));
        Assert.Contains("[sound] creak", Output(() => door.ReactWithItem("key")));
        Assert.True(Checkpoints.GetCheckpoint("door_open"));
    }

    [Fact]
    public void ClickingADoorFadesOutLoadsTheSceneAndFadesIn()
    {
        CanvasGroup fade = Make<FadeScreen>("Fade").GetComponent<CanvasGroup>();
        fade.alpha = 0;
        // The fade is kept so that its alpha can still be read after Garden replaces the scene.
        Object.DontDestroyOnLoad(fade);
        SceneLoadByName door = Make<SceneLoadByName>("Door", "sceneName", "Garden");
        door.gameObject.AddComponent<BoxCollider2D>();
        door.gameObject.AddComponent<OnColliderClickLoadScene>();
        Steps(1);

        Engine.Click(door.gameObject);
        // Timeline: a second click while loading only prints Already loading...; alpha is 0.5
        // after one step and 1 after two with the scene unchanged, Garden is active after three,
        // and after five alpha is back to 0 with Garden saved as the last scene.
        Assert.Contains("Already loading...", Output(() => Engine.Click(door.gameObject)));
        Steps(1);
        Assert.Equal(0.5f, fade.alpha);
        Steps(1);
        Assert.Equal(1f, fade.alpha);
        Assert.Equal("Untitled", Scene);
        Steps(1);
        Assert.Equal("Garden", Scene);
        Steps(2);
        Assert.Equal(0f, fade.alpha);
        Assert.Equal("Garden", PlayerPrefs.GetString("LAST_SCENE_PREF_KEY"));
    }

    [Fact]
    public void ContinueLoadsTheLastSavedSceneOrTheDefault()
    {
        // Nothing is saved yet, so the default, Room, loads after three steps.
        SimpleQuest.Instance.Scenes.LoadLastOrDefaultScene("Room", 0.5f);
        Steps(2);
        Assert.Equal("Untitled", Scene);
        Steps(1);
        Assert.Equal("Room", Scene);

        SimpleQuest.Instance.Scenes.LoadScene("Garden", true);
        Steps(2);
        SimpleQuest.Instance.Scenes.LoadSceneAsync("Room", false);
        Steps(3);
        Assert.Equal("Room", Scene);
        // Garden was loaded with true and Room later with false, and continue goes to Garden, so
        // only the load made with true is expected to be remembered.
        SimpleQuest.Instance.Scenes.LoadLastOrDefaultScene("Room", 0.5f);
        Steps(3);
        Assert.Equal("Garden", Scene);
    }

    [Fact]
    public void ThePauseMenuOpensClosesAndExitsToTheMainMenu()
    {
        GameObject menu = new GameObject("Menu");
        PauseMenuController pause = Make<PauseMenuController>("Pause", "menu", menu);
        pause.CloseMenu();
        Assert.False(menu.activeSelf);
        pause.OpenMenu();
        Assert.True(menu.activeSelf);

        pause.ExitToMenu();
        Steps(1);
        Assert.Equal("MainMenu", Scene);
        // Exiting to the menu leaves no saved last scene.
        Assert.False(PlayerPrefs.HasKey("LAST_SCENE_PREF_KEY"));
    }

    [Fact]
    public void TheInterfaceShowsItsMenusAndMovesTheInventory()
    {
        GameObject start = new GameObject("Start"), main = new GameObject("Main"), back = new GameObject("Back"), inventory = new GameObject("Inventory");
        FadeScreen fade = Make<FadeScreen>("Fade");
        inventory.transform.position = new Vector3(0, -4, 0);
        UIInterfaceController ui = Make<UIInterfaceController>("UI", "startMenuCanvas", start, "mainCanvas", main,
            "pauseMenuBack", back, "fadeScreen", fade.gameObject, "inventory", inventory, "inventoryHidePos", new Vector3(0, 4, 0));
        Steps(1);
        SimpleQuest.Instance.Scenes.LoadScene("Room", false);
        Assert.NotNull(fade.currentCoroutine);

        ui.HideMenuCanvas();
        Assert.False(start.activeSelf);
        ui.ShowMenuCanvas();
        Assert.True(start.activeSelf);
        // back was active when it was made, so one of the two menu calls above hid it.
        Assert.False(back.activeSelf);
        ui.HideMainCanvas();
        Assert.False(main.activeSelf);
        // No step has run since the load, so one of the three calls above stopped the fade's
        // coroutine.
        Assert.Null(fade.currentCoroutine);
        ui.ShowMainCanvas();
        Assert.True(main.activeSelf);

        ui.MoveInventoryUp();
        Assert.Equal(new Vector3(0, 4, 0), inventory.transform.position);
        // MoveInventoryUp goes to the inventoryHidePos value set above, and the default is the
        // starting (0, -4, 0).
        ui.MoveInventoryDefault();
        Assert.Equal(new Vector3(0, -4, 0), inventory.transform.position);
    }

    [Fact]
    public void ADontDestroyObjectIsKeptAcrossSceneLoads()
    {
        GameObject kept = Make<DontDestroy>("Kept").gameObject;
        GameObject dropped = new GameObject("Dropped");
        Steps(1);
        SceneManager.LoadScene("Room");
        Steps(1);
        // Only Kept, the object with DontDestroy, survives the single load of Room.
        Assert.True(kept != null);
        Assert.True(dropped == null);
    }
}
