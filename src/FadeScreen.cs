/*
 * Subscribes to the scene loader's start and end events in Start and unsubscribes in OnDestroy.
 * Each event stops the running fade and starts a new coroutine that moves the group's alpha
 * towards 1 or 0.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its canvas group to opaque when a scene starts loading and back to clear once it is loaded.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeScreen : MonoBehaviour
{
    public Coroutine currentCoroutine;

    [SerializeField]
    private float fadeTime = 0.5f;

    private void Start()
    {
        SimpleQuest.Instance.Scenes.OnSceneStartLoading += FadeToOpaque;
        SimpleQuest.Instance.Scenes.OnSceneWasLoaded += FadeToClear;
    }

    private void OnDestroy()
    {
        if (SimpleQuest.Instance != null)
        {
            SimpleQuest.Instance.Scenes.OnSceneStartLoading -= FadeToOpaque;
            SimpleQuest.Instance.Scenes.OnSceneWasLoaded -= FadeToClear;
        }
    }

    private void FadeToOpaque()
    {
        Fade(1);
    }

    private void FadeToClear()
    {
        Fade(0);
    }

    private void Fade(float targetAlpha)
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(FadeCoroutine(targetAlpha));
    }

    private IEnumerator FadeCoroutine(float targetAlpha)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();

        while (canvasGroup.alpha != targetAlpha)
        {
            yield return null;
            // MoveTowards lands exactly on the target, so the exact comparison ends the loop.
            // Example: with deltaTime 0.25 and fadeTime 0.5, alpha goes 0, 0.5, 1.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, Time.deltaTime / fadeTime);
        }
    }
}
