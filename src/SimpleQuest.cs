using UnityEngine;

public class SimpleQuest : MonoBehaviour
{
    /// <summary>
    /// Contains the instance of the singleton.
    /// </summary>

    private static SimpleQuest instance = null;

    /// <summary>
    /// Returns current instance.
    /// </summary>
    public static SimpleQuest Instance
    {
        get
        {
            // Once any SimpleQuest has been destroyed this returns the stored reference instead of
            // searching or creating a new object.
            if (instance == null && !applicationIsQuitting)
            {
                // Falls back to an existing scene object before creating one, so a placed instance
                // wins.
                instance = FindObjectOfType<SimpleQuest>();

                if (instance == null)
                {
                    GameObject go = new GameObject("SimpleQuest");
                    // Adding the component runs Awake at once, which registers this object and
                    // builds its managers.
                    instance = go.AddComponent<SimpleQuest>();
                }
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }

    private static bool applicationIsQuitting = false;
    
    public void OnDestroy() {
        // Any destroyed SimpleQuest sets this, including a duplicate removed in Awake, and nothing
        // resets it during the session.
        applicationIsQuitting = true;
    }

    /// <summary>
    /// When Unity quits, it destroys objects in a random order.
    /// In principle, a Singleton is only destroyed when application quits.
    /// If any script calls Instance after it is destroyed, 
    ///     it will create a buggy ghost object that will stay on the Editor scene
    ///     even after stopping playing the Application. Really bad!
    /// So, this was made to be sure we're not creating that buggy ghost object.
    /// </summary>

    [SerializeField] private string inventoryConfigPrefabPath = "Prefabs/InventoryManager";

    public CheckpointManager Checkpoints { get; private set; }
    public InventoryManager Inventory { get; private set; }
    public SceneLoader Scenes { get; private set; }
    public DialogManager Dialogs { get; private set; }
    private void Awake() 
    {      
        // The first instance to wake owns the singleton; later copies remove themselves.
        if (instance == null)
        {
            instance = this;
            Init();
            DontDestroyOnLoad(this.gameObject);
        }                
        else 
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            } else
            {
                DontDestroyOnLoad(this.gameObject);
            }           
        }
        
        // Set on every instance, duplicates included, so code searching by this tag will find this
        // object.
        this.gameObject.tag = "ObjToDestroy";
    }

    private void Init()
    {
        // Children already under this object take priority, so a preconfigured hierarchy is reused
        // rather than replaced.
        Checkpoints = GetComponentInChildren<CheckpointManager>();
        if(Checkpoints == null)
        {
            Checkpoints = new GameObject("Checkpoints").AddComponent<CheckpointManager>();
            Checkpoints.transform.parent = this.transform;
        }
        Inventory = GetComponentInChildren<InventoryManager>();
        if(Inventory == null)
        {
            // Clones the prefab under this object; if the load finds no prefab with an
            // InventoryManager, nothing is cloned and the fallback below runs.
            Object prefab = Resources.Load(inventoryConfigPrefabPath, typeof(InventoryManager));
            Inventory = prefab != null ? Instantiate(prefab, this.transform) as InventoryManager : null;
            if(Inventory == null)
            {
                Debug.LogWarning("InventoryManager was not preconfigure");
                Inventory = new GameObject("Inventory").AddComponent<InventoryManager>();
                Inventory.transform.parent = this.transform;
            }            
        }
        Scenes = GetComponentInChildren<SceneLoader>();
        if(Scenes == null)
        {
            Scenes = new GameObject("Scenes").AddComponent<SceneLoader>();
            Scenes.transform.parent = this.transform;
        }        
        Dialogs = GetComponentInChildren<DialogManager>();
        if(Dialogs == null)
        {
            Dialogs = new GameObject("Dialogs").AddComponent<DialogManager>();
            Dialogs.transform.parent = this.transform;
        }

        // Init runs only after all four references are assigned, so each manager's Init can reach
        // the others through Instance.
        if(Checkpoints != null)
        {
            Checkpoints.Init();
        }
        if(Inventory != null)
        {
            Inventory.Init();
        }
        if(Scenes != null)
        {
            Scenes.Init();
        }
        if(Dialogs != null)
        {
            Dialogs.Init();
        }
        
    }

}
