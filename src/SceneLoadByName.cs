/*
 * Loads the configured scene through the shared scene loader after invoking OnSceneLoad. It passes
 * along whether to store the scene as the last one loaded and the minimal delay.
 */
using UnityEngine;

public class SceneLoadByName : MonoBehaviour
{
    [SerializeField]
    private string sceneName;

    public EmptyDelegate OnSceneLoad;

    public delegate void EmptyDelegate();

    [SerializeField]
    [Tooltip("Оставляем минимальное время перед сменой сцен для анимаций перехода (fade screen)")]
    private float minimalDelay = 0.5f;

    [SerializeField]
    private bool saveAsLastLoading = true;

    public void Load()
    {
        if (OnSceneLoad != null)
        {
            OnSceneLoad.Invoke();
        }

        SimpleQuest.Instance.Scenes.LoadScene(sceneName, saveAsLastLoading, minimalDelay);
    }
}
