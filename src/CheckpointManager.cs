using Custom;
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    /// <summary>
    /// Prefix that separates checkpoint flags from other progress flags in storage.
    /// </summary>
    private const string PREFIX_FOR_SERIALIZATION = "CHECKPOINTS_";

    public void Init()
    {
    }

    public void SetCheckpoint(string key, bool value)
    {
        Utils.SetProgressFlag(key, PREFIX_FOR_SERIALIZATION, value);
    }

    /// <summary>
    /// A checkpoint never set reads as false.
    /// </summary>
    public bool GetCheckpoint(string key)
    {
        return Utils.GetProgressFlag(key, PREFIX_FOR_SERIALIZATION);
    }
}
