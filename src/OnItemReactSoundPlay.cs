/*
 * Plays a list of clips in sequence each time the required OnReactWithItemCheckpointChange on the
 * same object raises OnReact. Start subscribes PlaySound, which hands the list to a new
 * SoundProcess object; an empty list plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(OnReactWithItemCheckpointChange))]
public class OnItemReactSoundPlay : MonoBehaviour
{
    public List<AudioClip> sounds;
    
    private void Start()
    {
        OnReactWithItemCheckpointChange checkpointChange = GetComponent<OnReactWithItemCheckpointChange>();
        checkpointChange.OnReact += PlaySound;
    }

    public void PlaySound()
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
