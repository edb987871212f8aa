/*
 * Tests the smaller behaviours: dialog timing, click sounds and animation sounds, lists of objects
 * shown or hidden on events, and the Utils helpers for progress flags, scene objects, prefabs and
 * scene files. Objects are built with Make, their fields are filled with Inspector.Set, the engine
 * is advanced with Steps, and printed sound lines are captured with Output.
 */
using System.IO;
using System.Linq;
using Custom;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectTests : World
{
    /// <summary>
    /// Each dialog gets a show time of 1 and fresh Text and Button objects, which come back through
    /// the out parameters so the test can read the message and press the button.
    /// </summary>
    private static UIDialog Dialog(bool allowReplace, out Text text, out Button button)
    {
        UIDialog dialog = Make<UIDialog>("Dialog", "showTime", 1f, "allowReplaceNewestMessage", allowReplace);
        Inspector.Set(dialog, "message", text = new GameObject("Text").AddComponent<Text>());
        Inspector.Set(dialog, "hideButton", button = new GameObject("Close").AddComponent<Button>());
        return dialog;
    }

    [Fact]
    public void TheDialogShowsASpeechUntilItsTimeOrItsButton()
    {
        UIDialog replacing = Dialog(true, out Text text, out Button button);
        UIDialog keeping = Dialog(false, out Text keptText, out Button _);
        Steps(1);
        Assert.False(replacing.gameObject.activeSelf || keeping.gameObject.activeSelf);

        // Only the replacing dialog swaps Hello for Bye, while the other keeps the first message;
        // both stay up for three steps and are gone after the fourth.
        SimpleQuest.Instance.Dialogs.Speak("Hello");
        SimpleQuest.Instance.Dialogs.Speak("Bye");
        Assert.True(replacing.gameObject.activeSelf);
        Assert.Equal("Bye", text.text);
        Assert.Equal("Hello", keptText.text);
        Steps(3);
        Assert.True(replacing.gameObject.activeSelf);
        Steps(1);
        Assert.False(replacing.gameObject.activeSelf || keeping.gameObject.activeSelf);

        SimpleQuest.Instance.Dialogs.Speak("Again");
        // Pressing the close button hides the dialog at once, before its time is up.
        button.onClick.Invoke();
        Assert.False(replacing.gameObject.activeSelf);
    }

    [Fact]
    public void AClickSoundPlaysOnceWhereSetAndItsObjectGoesAfterTheClip()
    {
        OnClickSoundPlay bell = Make<OnClickSoundPlay>("Bell", "sound", Clip("ding", 0.5f), "playOnce", true);
        Assert.Contains("[sound] ding", Output(() => Engine.Click(bell.gameObject)));
        Assert.Equal("", Output(() => Engine.Click(bell.gameObject)));
        Steps(1);
        // One DestroyAfterTime object remains after a step, and none after a second.
        Assert.Single(Utils.GetAllObjectsInScene<DestroyAfterTime>());
        Steps(1);
        Assert.Empty(Utils.GetAllObjectsInScene<DestroyAfterTime>());
    }

    [Fact]
    public void SoundsFollowAnAutomaticallyPlayedAnimation()
    {
        Animation animation = Make<Animation>("Door", "clip", new AnimationClip { length = 1 });
        Inspector.Set(animation.gameObject.AddComponent<AfterAutoAnimationSoundPlay>(), "sounds", new[] { Clip("creak", 0.5f), Clip("bang", 0.5f) }.ToList());
        // Still has no Animation, and its sound never appears in the output.
        Inspector.Set(new GameObject("Still").AddComponent<AfterAutoAnimationSoundPlay>(), "sounds", new[] { Clip("none", 0.5f) }.ToList());

        // With a clip of length 1, nothing plays for four steps, then creak and bang follow two
        // steps apart, and two steps later no SoundProcess is left.
        Assert.Equal("", Output(() => Steps(4)));
        Assert.Equal("[sound] creak", Output(() => Steps(2)).Trim());
        Assert.Equal("[sound] bang", Output(() => Steps(2)).Trim());
        Steps(2);
        Assert.Empty(Utils.GetAllObjectsInScene<SoundProcess>());
    }

    [Fact]
    public void ObjectsAreShownAndHiddenOnAClickAndOnEnableAndDisable()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        OnClickSetActiveObjects click = Make<OnClickSetActiveObjects>("Switch", "onClickActivateObjects", new[] { a }.ToList(),
            "onClickDisactivateObjects", new[] { a, b }.ToList());
        a.SetActive(false);
        Engine.Click(click.gameObject);
        // a is in both lists and ends up inactive.
        Assert.False(a.activeSelf || b.activeSelf);

        // The null entry in the enable list must not stop a from being activated when the mirror
        // is made.
        OnEnableDisableSetActiveObjects mirror = Make<OnEnableDisableSetActiveObjects>("Mirror", "onEnableActivateObjects", new[] { a, null }.ToList(),
            "onDisableActivateObjects", new[] { b }.ToList(), "onDisableDisactivateObjects", new[] { a }.ToList());
        Assert.True(a.activeSelf);
        mirror.gameObject.SetActive(false);
        Assert.True(b.activeSelf);
        Assert.False(a.activeSelf);
    }

    [Fact]
    public void UtilsKeepsFlagsAndFindsSceneObjectsScenesAndPrefabs()
    {
        Utils.SetProgressFlag("B", "PRE_", true);
        Assert.True(Utils.GetProgressFlag("B", "PRE_"));
        Assert.False(Utils.GetProgressFlag("C", "PRE_"));
        Utils.SetProgressFlag("B", "PRE_", false);
        Assert.False(Utils.GetProgressFlag("B", "PRE_"));

        InventoryPrefab("rope");
        GameObject hidden = new GameObject("Hidden");
        hidden.AddComponent<UIDialog>();
        hidden.SetActive(false);
        // Hidden is inactive yet found, while Kept is active but marked DontDestroyOnLoad and left
        // out.
        Object.DontDestroyOnLoad(Make<UIDialog>("Kept"));
        Assert.Equal(new[] { "Hidden" }, Utils.GetAllObjectsInScene<UIDialog>().Select(d => d.name));
        Assert.Equal(new[] { "InventoryManager" }, Utils.GetAllPrefabsWithType<InventoryManager>().Select(m => m.name));

        // This builds a temporary project layout where only Assets/Scenes holds a .unity file;
        // Notes.txt must be ignored, and the scene is reported without its extension.
        string folder = Directory.CreateTempSubdirectory().FullName, current = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(Path.Combine(folder, "Assets", "Scenes"));
        File.WriteAllText(Path.Combine(folder, "Assets", "Scenes", "Room.unity"), "");
        File.WriteAllText(Path.Combine(folder, "Assets", "Notes.txt"), "");
        Directory.SetCurrentDirectory(folder);
        try
        {
            Assert.Equal(new[] { "Room" }, Utils.GetAllScenesNames());
        }
        finally
        {
            // These steps run even when the assertion fails, so later tests get the old working
            // directory back and find no stray folder.
            Directory.SetCurrentDirectory(current);
            Directory.Delete(folder, true);
        }
    }
}
