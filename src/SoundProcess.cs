/*
 * Plays each clip in clipList on the given AudioSource in turn, waiting each clip's length, and
 * then destroys its own object unless blockDestroying is set. Assign source and clipList before
 * calling StartSoundProcess.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundProcess : MonoBehaviour
{
    public AudioSource source;
    public List<AudioClip> clipList;
    public bool blockDestroying;
    
    public void StartSoundProcess()
    {
        StartCoroutine(Process());
    }

    private IEnumerator Process()
    {
        foreach(AudioClip clip in clipList)
        {
            source.clip = clip;
            source.Play();
            yield return new WaitForSeconds(clip.length);
        }

        if (!blockDestroying)
        {
            Destroy(gameObject);
        }
    }
}
