/*
 * Shows spoken messages from the dialog service in a text box that hides itself after showTime
 * seconds or when the hide button is clicked. Start subscribes to OnSpeech and hides the box.
 * OnDestroy unsubscribes while the shared instance still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDialog : MonoBehaviour
{
    [SerializeField]
    private Text message;
    [SerializeField]
    private Button hideButton;

    private Coroutine showCoroutine;

    [SerializeField]
    private float showTime = 3;

    [SerializeField]
    private bool allowReplaceNewestMessage = true;
    [SerializeField]
    private bool allowCloseByClick = true;

    private void Start()
    {
        SimpleQuest.Instance.Dialogs.OnSpeech += ShowMessage;
        hideButton.onClick.RemoveAllListeners();
        hideButton.onClick.AddListener(OnCloseButton);
        Hide();
    }

    private void OnDestroy()
    {
        if (SimpleQuest.Instance != null)
        {
            SimpleQuest.Instance.Dialogs.OnSpeech -= ShowMessage;
        }
    }

    private void ShowMessage(string msg)
    {
        // With replacement disallowed, a message that arrives while another is showing is dropped.
        // Otherwise the new text restarts the timer from the full showTime.
        if (allowReplaceNewestMessage == false && showCoroutine != null)
        {
            return;
        }

        message.text = msg;
        // The object must be active before StartCoroutine, because a coroutine cannot start on an
        // inactive object.
        this.gameObject.SetActive(true);

        if (showCoroutine != null)
        {
            StopCoroutine(showCoroutine);
        }

        showCoroutine = StartCoroutine(ShowCoroutine());
    }

    private void Hide()
    {
        this.gameObject.SetActive(false);
        showCoroutine = null;
    }

    private void OnCloseButton()
    {
        if (allowCloseByClick) Hide();
    }

    private IEnumerator ShowCoroutine()
    {
        yield return new WaitForSeconds(showTime);
        Hide();
    }
}
