using UnityEngine;

public class DialogManager : MonoBehaviour
{
    public event System.Action<string> OnSpeech = message => { };

    public void Init()
    {
    }

    /// <summary>
    /// Shows the message in the speech dialog.
    /// </summary>
    public void Speak(string message)
    {
        OnSpeech.Invoke(message);
    }
}
