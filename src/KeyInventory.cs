using UnityEngine;

/// <summary>
/// On-screen list of collected keys; slot i of keyList and myListOfKeyValues holds key number i +
/// 1.
/// </summary>
public class KeyInventory : MonoBehaviour
{
    [SerializeField]
    protected GameObject[] keyList;

    public static bool[] myListOfKeyValues;
    public static int numOfActiveKeys = 0;

    public static KeyInventory Instance;


    // Start is called before the first frame update
    void Start()
    {
        // TurnEverythingOff reads Instance, so it relies on Awake having set Instance before this
        // Start runs.
        TurnEverythingOff(); //This turns off all of the keys which are setup in the inspector if they're turned on.

        myListOfKeyValues = new bool[keyList.Length];
    }

    private void Awake()
    {
        // Only the last KeyInventory to wake is reached by the static methods.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void ResetAllKeys()
    {
        // Skips the reset when no inventory has woken in the scene.
        if(Instance)
        {
            TurnEverythingOff();
            ResetAllBools();

            numOfActiveKeys = 0;
        }
    }

    public static void TurnEverythingOff()
    {
        for(int i = 0; i < Instance.keyList.Length; i++)
        {
            Instance.keyList[i].SetActive(false);
        }

    }

     public static void ResetAllBools()
    {
        for(int i = 0; i < myListOfKeyValues.Length; i++)
        {
            myListOfKeyValues[i]  = false;
        }
    }

    /// <summary>
    /// keyNumber is 1-based, so it must be between 1 and keyList.Length. A key already shown is
    /// left as is, so picking up a duplicate does not move the list or raise the count.
    /// </summary>
    public static void checkIfPlayerHasKeys(int keyNumber)
    {
        //Turns on the bottonArt for the key if you have it.

        if(!Instance.keyList[keyNumber - 1].activeInHierarchy) //Switched out to account for how I'm storing the number of keys in the list.
        {
            Instance.keyList[keyNumber - 1].SetActive(true); //Switched out to account for how I'm storing the number of keys in the list.
            // Each newly shown key sits 45 units below the last; with two keys already shown the
            // third goes to y = -90.
            Instance.keyList[keyNumber - 1].transform.localPosition = new Vector3(0, (numOfActiveKeys * -45), 0);
            myListOfKeyValues[keyNumber - 1] = true;
            numOfActiveKeys += 1;
        }
    }
}
