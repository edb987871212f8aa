using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object alive across scene loads; each load of a scene that holds one adds
        // another copy.
        DontDestroyOnLoad(gameObject);
    }
}
