/*
 * Plays a list of sounds once the object's auto-playing Animation clip has finished. Start checks
 * for an Animation set to play automatically, a coroutine waits out the clip's length, and then a
 * new SoundProcess object plays the clips in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfterAutoAnimationSoundPlay : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> sounds;

    private void Start()
    {
        if (GetComponent<Animation>() != null)
        {
            if (GetComponent<Animation>().playAutomatically)
            {
                StartCoroutine(SoundProcess());
            }
        }
    }

    private IEnumerator SoundProcess()
    {
        // The wait uses only the default clip's length in scaled time, so a 2.5 second clip delays
        // the sounds by 2.5 seconds.
        yield return new WaitForSeconds(GetComponent<Animation>().clip.length);
        PlaySound();
    }

    private void PlaySound()
    {
        if (sounds.Count != 0)
        {
            GameObject go = new GameObject();
            go.AddComponent<SoundProcess>();
            go.GetComponent<SoundProcess>().source = go.AddComponent<AudioSource>();
            go.GetComponent<SoundProcess>().clipList = sounds;
            go.GetComponent<SoundProcess>().StartSoundProcess();
        }
    }
}
