/*
 * Plays a clip on pointer down, or when PlaySound is called, by spawning a temporary "Sound"
 * object with an AudioSource and a DestroyAfterTime component. With playOnce set, a PlayerPrefs
 * int keyed by the active scene name plus the object name marks the sound as played, so later
 * calls are skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class OnClickSoundPlay : MonoBehaviour, IPointerDownHandler
{
    public AudioClip sound;
    public bool playOnce;

    public void OnPointerDown(PointerEventData eventData)
    {
        PlaySound();
    }

    public void PlaySound()
    {
        if (sound != null)
        {
            if (playOnce)
            {
                string sceneName = SceneManager.GetActiveScene().name;

                // A missing key reads as 0, so the first call plays the sound and stores 1.
                if (PlayerPrefs.GetInt(sceneName + gameObject.name) == 1)
                {
                    return;//Если звук уже проигран
                }
                PlayerPrefs.SetInt(sceneName + gameObject.name, 1);
            }


            GameObject soundGO = new GameObject("Sound");
            soundGO.AddComponent<AudioSource>();
            soundGO.GetComponent<AudioSource>().clip = sound;
            soundGO.GetComponent<AudioSource>().Play();
            soundGO.AddComponent<DestroyAfterTime>();
            soundGO.GetComponent<DestroyAfterTime>().Init();
        }
    }
}
