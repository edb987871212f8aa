using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public void Init(float time)
    {
        Destroy(gameObject, time);
    }

    /// <summary>
    /// Waits for the clip of the object's AudioSource to finish.
    /// </summary>
    public void Init()
    {
        Init(GetComponent<AudioSource>().clip.length);
    }
}
