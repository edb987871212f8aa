/*
 * Loads one scene at a time and remembers the last one in PlayerPrefs. Every public load call is
 * ignored while a load is running. Otherwise the call may store the scene name and then starts a
 * coroutine that raises OnSceneStartLoading, waits, raises OnSceneIsLoadAndPreparedToSwitch and
 * switches scenes. The busy flag clears in the sceneLoaded handler that Init subscribes, and only
 * single-mode loads raise OnSceneWasLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private const string LAST_SCENE_PREF_KEY = "LAST_SCENE_PREF_KEY";

    /// <summary>
    /// The events start with empty handlers, so they can be called without null checks.
    /// </summary>
    public event System.Action OnSceneStartLoading = () => { };
    public event System.Action OnSceneIsLoadAndPreparedToSwitch = () => { };
    public event System.Action OnSceneWasLoaded = () => { };

    private bool isLoading;

    public void Init()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        isLoading = false;

        if (mode == LoadSceneMode.Single)
        {
            OnSceneWasLoaded();
        }
    }

    /// <summary>
    /// The stored scene loads asynchronously without being saved again; the default scene is used
    /// only when no last-scene key exists yet.
    /// </summary>
    public void LoadLastOrDefaultScene(string defaultSceneName, float minimalDelay)
    {
        if (PlayerPrefs.HasKey(LAST_SCENE_PREF_KEY))
        {
            LoadSceneAsync(PlayerPrefs.GetString(LAST_SCENE_PREF_KEY), false, minimalDelay);
        }
        else
        {
            LoadSceneAsync(defaultSceneName, false, minimalDelay);
        }
    }

    public void LoadScene(string sceneName, bool saveAsLast)
    {
        if (isLoading)
        {
            Debug.Log("Already loading...");
            return;
        }

        if (saveAsLast)
        {
            PlayerPrefs.SetString(LAST_SCENE_PREF_KEY, sceneName);
        }

        StartCoroutine(LoadSceneWithMinimalDelayCoroutine(sceneName, 0f));
    }

    public void LoadScene(string sceneName, bool saveAsLast, float minimalDelay)
    {
        if (isLoading)
        {
            Debug.Log("Already loading...");
            return;
        }

        if (saveAsLast)
        {
            PlayerPrefs.SetString(LAST_SCENE_PREF_KEY, sceneName);
        }

        StartCoroutine(LoadSceneWithMinimalDelayCoroutine(sceneName, minimalDelay));
    }

    public void LoadSceneAsync(string sceneName, bool saveAsLast)
    {
        if (isLoading)
        {
            Debug.Log("Already loading...");
            return;
        }

        if (saveAsLast)
        {
            PlayerPrefs.SetString(LAST_SCENE_PREF_KEY, sceneName);
        }

        StartCoroutine(LoadSceneAsyncWithMinimalDelayCoroutine(sceneName, 0f));
    }

    public void LoadSceneAsync(string sceneName, bool saveAsLast, float minimalDelay)
    {
        if (isLoading)
        {
            Debug.Log("Already loading...");
            return;
        }

        if (saveAsLast)
        {
            PlayerPrefs.SetString(LAST_SCENE_PREF_KEY, sceneName);
        }
        StartCoroutine(LoadSceneAsyncWithMinimalDelayCoroutine(sceneName, minimalDelay));
    }

    private IEnumerator LoadSceneWithMinimalDelayCoroutine(string sceneName, float minimalDelay)
    {
        isLoading = true;

        OnSceneStartLoading();

        // The synchronous path waits the full delay before loading, so the total time is the delay
        // plus the load time.
        yield return new WaitForSeconds(minimalDelay);
       
        OnSceneIsLoadAndPreparedToSwitch();
        SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }

    private IEnumerator LoadSceneAsyncWithMinimalDelayCoroutine(string sceneName, float minimalDelay)
    {
        isLoading = true;

        OnSceneStartLoading();


        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // Holding back activation keeps the loaded scene from switching in. Unity stops progress
        // at 0.9 until activation is allowed, and the loop below waits for that point.
        async.allowSceneActivation = false;

        float timer = 0;
        while (async.progress < 0.9f)
        {
            yield return null;

            timer += Time.deltaTime;
        }

        // Only the part of the delay not already spent loading is waited. With a delay of 0.5 s
        // and 0.3 s of loading, 0.2 s more is waited; a load longer than the delay waits nothing.
        timer = minimalDelay - timer;

        if (timer > 0)
        {
            yield return new WaitForSeconds(timer);
        }

        OnSceneIsLoadAndPreparedToSwitch();

        async.allowSceneActivation = true;
    }
}
