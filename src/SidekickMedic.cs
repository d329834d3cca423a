/*
 * Drops items at intervals from a sidekick once that sidekick has been freed. An optional progress
 * bar shows the time to the next drop and the number of drops left. Update latches the freed
 * state, adds frame time, and calls DropItem once the interval is exceeded. DropItem spawns a
 * random prefab, pooled or instantiated, at this position plus an optional offset, then resets the
 * timer. After the last allowed drop, or after one drop when repeating is off, dropping stops for
 * good, and the UI objects are hidden on every later frame.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

public class SidekickMedic : MonoBehaviour
{

    [Space(0, order = 0)]
    [Header("-------------------- DROPPING", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected bool dropItemAfterSomeTime;
    [SerializeField]
    protected bool repeatDropingItem;
    [SerializeField]
    protected float numberOfSecondsBetweenDrops = 5;
    [SerializeField]
    protected bool dropLimitedNumberOfItems;
    [SerializeField]
    protected int maxItemsToDrop;
    /// <summary>
    /// Counts the drops since Awake; it caps dropping and feeds the remaining count shown.
    /// </summary>
    private int countItemsDropped;

    [Space(0, order = 0)]
    [Header("-------------------- PROGRESS BAR", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected bool ShowProgressbar;
    [SerializeField]
    protected GameObject ProgressBarGameObject;
    [SerializeField]
    protected Image ProgressBarImage;
    [SerializeField]
    protected bool ShowNumberDropsRemaining;
    [SerializeField]
    protected GameObject NumberDropsRemainingGameObject;
    [SerializeField]
    protected Text NumberDropsRemainingText;

    [Space(0, order = 0)]
    [Header("-------------------- PREFABS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    protected bool isDropItemPrefabPooled;
    [SerializeField]
    protected GameObject[] dropItemAfterSomeTimePrefab;
    private float secondsSinceLastItemDrop;

    [Space(0, order = 0)]
    [Header("-------------------- SIDEKICK INFO", order = 1)]
    [Space(5, order = 2)]
    public GameObject sidekickGameObject;
    /// <summary>
    /// Only ever assigned true, so once the sidekick reads as free, drops continue even if that
    /// flag later turns false.
    /// </summary>
    private bool HasMedicMedicBeenFreed;


    private bool keepRepeatingTheItemDrop = true;

    [Space(0, order = 0)]
    [Header("-------------------- SPAWN OFFSET", order = 1)]
    [Space(5, order = 2)]
    public bool randomizeSpawnLocation;
    Vector3 localOffset;
    public float minX = -1;
    public float maxX = 1;
    public float minY = -1;
    public float maxY = 1;


    /// <summary>
    /// Both UI GameObjects are set on either branch, so they need assigning even when the bar is
    /// hidden.
    /// </summary>
    void Awake() {

        countItemsDropped = 0;

        if (ShowProgressbar) {
            ProgressBarGameObject.SetActive(true);

            if (ShowNumberDropsRemaining) {
                NumberDropsRemainingGameObject.SetActive(true);
                NumberDropsRemainingText.text = "" + maxItemsToDrop;
                }
                else {
                      NumberDropsRemainingGameObject.SetActive(false);
                     }
            }
            else {
                ProgressBarGameObject.SetActive(false);
                      NumberDropsRemainingGameObject.SetActive(false);
                 }
    }

    void Update() {

        // --------- IF THE SIDEKICK HAS BEEN FREED ------
        // --------- IF YES, DROPITEMS WILL EXECUTE ------
        if (sidekickGameObject.GetComponent<Sidekick>().sidekickIsFree) {
            HasMedicMedicBeenFreed = sidekickGameObject.GetComponent<Sidekick>().sidekickIsFree;
        }
        else if (HasMedicMedicBeenFreed) {
            HasMedicMedicBeenFreed = true;
        }


        // The timer runs only while all three conditions hold, so time spent before freeing does
        // not count toward the first drop.
        if ((dropItemAfterSomeTime) && (keepRepeatingTheItemDrop) && (HasMedicMedicBeenFreed)) {

            // Time is added only on frames without a drop. With a 5 second interval, the first
            // drop comes on the first frame after 5 seconds have passed.
            if (secondsSinceLastItemDrop > numberOfSecondsBetweenDrops) { //drop item every X seconds;
                DropItem();

                // A limit takes precedence over repeatDropingItem. With maxItemsToDrop 3, the
                // third drop sets the stop. The count is checked after dropping, so a limit of 0
                // still drops once.
                if (dropLimitedNumberOfItems) {
                    if (countItemsDropped >= maxItemsToDrop) {
                        keepRepeatingTheItemDrop = false;
                    }
                }
                else if (!repeatDropingItem) {
                    keepRepeatingTheItemDrop = false;
                }

            }
            else {
                secondsSinceLastItemDrop += Time.deltaTime;

                if (ShowProgressbar) {
                    UpdateProgressBar();
                }
            }
        }

        if (!keepRepeatingTheItemDrop) {
            ShowProgressbar = false;
            ProgressBarGameObject.SetActive(false);
            NumberDropsRemainingGameObject.SetActive(false);
        }


    }

    void DropItem() {

        if (randomizeSpawnLocation) {
            // The offset is in x and y only, added to this object's world position.
            localOffset = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
        }
        else {
            localOffset = new Vector3(0, 0, 0);
        }

        // Either way, the prefab is picked evenly from the array, since the integer Random.Range
        // excludes its upper bound. The array needs at least one element.
        if (isDropItemPrefabPooled) {
            var instance = PoolManager.Pools["Projectiles"].Spawn(dropItemAfterSomeTimePrefab[Random.Range(0, dropItemAfterSomeTimePrefab.Length)], transform.position + localOffset, Quaternion.identity);
        }
        else {

            GameObject projectile = Instantiate(dropItemAfterSomeTimePrefab[Random.Range(0, dropItemAfterSomeTimePrefab.Length)], transform.position + localOffset, Quaternion.identity); //spawn object

        }

        countItemsDropped += 1;
        secondsSinceLastItemDrop = 0; // reset the counter
    }

    void UpdateProgressBar() {
        // Fill is the fraction of the interval elapsed: 2.5 of 5 seconds gives 0.5. The remaining
        // count is maxItemsToDrop minus drops so far: 3 - 1 shows 2.
        ProgressBarImage.fillAmount = (secondsSinceLastItemDrop / numberOfSecondsBetweenDrops);

        if (ShowNumberDropsRemaining) {
            int itemCountRemaining = maxItemsToDrop - countItemsDropped;
            NumberDropsRemainingText.text = "" + itemCountRemaining;
        }
    }

}
