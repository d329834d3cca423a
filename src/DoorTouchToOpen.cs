/*
 * Opens a door when the player or sidekick keeps touching it, or when a matching projectile hits
 * it, and can require a key first. Start turns the chosen Keys value into a 1-based number and
 * sets the projectile gate. OnCollisionStay checks the key inventory and a cooldown timer, then
 * calls OpenDoor or shows a throttled locked message. Callers pass a projectile type and shooter
 * code to CheckIfDoorCanBeOpened, which opens the door through the same OpenDoor path. OpenDoor
 * either deletes the door or removes its collider and plays an opening animation.
 */
using UnityEngine;
using System.Collections;


public class DoorTouchToOpen : MonoBehaviour {
    /// <summary>
    /// Order matters: Start maps each value to its position plus one, so BlueKey is 1 and Key32 is
    /// 32. These numbers must line up with the KeyInventory slots.
    /// </summary>
    public enum Keys { BlueKey, GreenKey, RedKey, YellowKey, Key05, Key06, Key07, Key08, Key09, Key10, Key11, Key12, Key13, Key14, Key15, Key16, Key17, Key18, Key19, Key20, Key21, Key22, Key23, Key24, Key25, Key26, Key27, Key28, Key29, Key30, Key31, Key32}

    [SerializeField] protected GameObject doorOpenFXPrefab = null;
    [SerializeField] protected bool playAnimationOnOpen = false;

    [SerializeField] bool doorRequiresKey = false;
    bool playerHasTheRightKey = false;
    public Keys keyTypeRequiredToOpen;
    /// <summary>
    /// Holds the 1-based key number set in Start. It stays 0 if the switch matches no case, and no
    /// inventory slot is ever checked for 0.
    /// </summary>
    int keyTypeRequiredIs;

    /// <summary>
    /// Cooldown for touch opening. It grows every frame in Update and only OpenDoor resets it, so
    /// the door can't be touched open during its first damageInterval seconds.
    /// </summary>
    float secondsSinceLastDamage = 0;

    [SerializeField] protected int startingHP = 2;
    public int damageInterval = 2;
    /// <summary>
    /// Start sets this if any player or enemy open flag is true. While it is false,
    /// CheckIfDoorCanBeOpened ignores every hit.
    /// </summary>
    bool canDoorBeOpenedByProjectile = false;
    public bool openWithBullet = false;
    public bool openWithRocket = false;
    public bool openWithGrenade = false;
    public bool openWithFlame = false;
    public bool openWithKnife = false;
    bool canDoorBeOpenedByEnemyProjectile = false;
    public bool openWithEnemyBullet = false;
    public bool openWithEnemyRocket = false;
    public bool openWithEnemyGrenade = false;
    public bool openWithEnemyFlame = false;
    public bool openWithEnemyKnife = false;

    [SerializeField] protected bool showLockedDoorMessage = false;
    [SerializeField] protected GameObject lockedDoorMessagePrefab = null;
    [SerializeField] protected Sprite helpMessageSprite = null;
    float timeBetweenMessages = 2.0f;
    /// <summary>
    /// messageManager clears this for timeBetweenMessages seconds, so ShowMessage spawns at most
    /// one message in each window.
    /// </summary>
    bool canMessageBeShown = true;

    protected Animator animator;

    void Start() {
        animator = GetComponent<Animator>();
        // Example: RedKey gives keyTypeRequiredIs = 3, which DoesPlayerHaveTheRightKey later
        // checks against inventory slot index 2.
        switch (keyTypeRequiredToOpen) 
        {
            case Keys.BlueKey: 
            keyTypeRequiredIs = 1;
            break;

            case Keys.GreenKey:
            keyTypeRequiredIs = 2;
            break;

            case Keys.RedKey:
            keyTypeRequiredIs = 3;
            break;

            case Keys.YellowKey:
            keyTypeRequiredIs = 4;
            break;

            case Keys.Key05:
            keyTypeRequiredIs = 5;
            break;

            case Keys.Key06:
            keyTypeRequiredIs = 6;
            break;

            case Keys.Key07:
            keyTypeRequiredIs = 7;
            break;

            case Keys.Key08:
            keyTypeRequiredIs = 8;
            break;

            case Keys.Key09:
            keyTypeRequiredIs = 9;
            break;

            case Keys.Key10:
            keyTypeRequiredIs = 10;
            break;

            case Keys.Key11:
            keyTypeRequiredIs = 11;
            break;

            case Keys.Key12:
            keyTypeRequiredIs = 12;
            break;

            case Keys.Key13:
            keyTypeRequiredIs = 13;
            break;

            case Keys.Key14:
            keyTypeRequiredIs = 14;
            break;

            case Keys.Key15:
            keyTypeRequiredIs = 15;
            break;

            case Keys.Key16:
            keyTypeRequiredIs = 16;
            break;
            
            case Keys.Key17:
            keyTypeRequiredIs = 17;
            break;

            case Keys.Key18:
            keyTypeRequiredIs = 18;
            break;

            case Keys.Key19:
            keyTypeRequiredIs = 19;
            break;

            case Keys.Key20:
            keyTypeRequiredIs = 20;
            break;

            case Keys.Key21:
            keyTypeRequiredIs = 21;
            break;

            case Keys.Key22:
            keyTypeRequiredIs = 22;
            break;

            case Keys.Key23:
            keyTypeRequiredIs = 23;
            break;

            case Keys.Key24:
            keyTypeRequiredIs = 24;
            break;

            case Keys.Key25:
            keyTypeRequiredIs = 25;
            break;

            case Keys.Key26:
            keyTypeRequiredIs = 26;
            break;

            case Keys.Key27:
            keyTypeRequiredIs = 27;
            break;

            case Keys.Key28:
            keyTypeRequiredIs = 28;
            break;

            case Keys.Key29:
            keyTypeRequiredIs = 29;
            break;

            case Keys.Key30:
            keyTypeRequiredIs = 30;
            break;

            case Keys.Key31:
            keyTypeRequiredIs = 31;
            break;

            case Keys.Key32:
            keyTypeRequiredIs = 32;
            break;

            default:
            break;
        }
        // Any player or enemy projectile flag lets projectiles reach CheckIfDoorCanBeOpened.
        if (openWithBullet || openWithRocket == true || openWithGrenade == true || openWithFlame == true || openWithKnife == true) {
            canDoorBeOpenedByProjectile = true;
        }
        if (openWithEnemyBullet || openWithEnemyRocket == true || openWithEnemyGrenade == true || openWithEnemyFlame == true || openWithEnemyKnife == true) {
            canDoorBeOpenedByProjectile = true;
        }
    }

    void Update() {
        secondsSinceLastDamage += Time.deltaTime;
    }

    /// <summary>
    /// Sets IsOpening at once and Open half a second later. The Animator is expected to have both
    /// bool parameters.
    /// </summary>
    IEnumerator DoorIsOpening() {
        animator.SetBool("IsOpening", true);
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("Open", true);
    }

    void DoesPlayerHaveTheRightKey() {
        // Walks slot numbers 1 to Length and reads slot a-1 only where a equals the required
        // number, so a key number above the inventory length is never found. This method only ever
        // sets the flag to true; nothing in this class clears it.
        for(int a = 1; a <= KeyInventory.myListOfKeyValues.Length; a +=1) {
            if(keyTypeRequiredIs == a) {
                if(KeyInventory.myListOfKeyValues[a-1] == true) {
                    playerHasTheRightKey = true;
                }
            }
        }
    }
    void OpenDoor() {
        // The effect spawns one unit toward negative Z from the door and is removed after one
        // second, whichever way the door then opens.
        GameObject Hit = Instantiate(doorOpenFXPrefab, transform.position - Vector3.forward, Quaternion.identity);
        Destroy(Hit.gameObject, 1f);

        if (playAnimationOnOpen == true) {
            // Removing the collider stops further collision callbacks, so the door can't retrigger
            // while it animates. If there is no Animator, the door only loses its collider.
            Destroy(GetComponent<Collider>());

            if(animator != null) {
                StartCoroutine(DoorIsOpening());
            }
        } else {
            Destroy(gameObject);
        }

        secondsSinceLastDamage = 0;
    }

    /// <summary>
    /// BulletType is matched against the flags: 1 bullet, 2 rocket, 3 grenade, 4 flame, 5 knife.
    /// WhoShotBullet 3 uses the enemy flags and any other value uses the player flags. Doors that
    /// need a key ignore all hits. Example: BulletType 2 with WhoShotBullet 1 opens the door only
    /// if openWithRocket is true. Because each check tests a different BulletType, one call opens
    /// the door at most once.
    /// </summary>
    public void CheckIfDoorCanBeOpened(int BulletType, int WhoShotBullet) {
        if (canDoorBeOpenedByProjectile == true && doorRequiresKey == false) {
            if (WhoShotBullet == 3) {
                if (openWithEnemyBullet == true) {
                    if (BulletType == 1) {
                        OpenDoor();
                    }
                }
                if (openWithEnemyRocket == true) {
                    if (BulletType == 2) {
                        OpenDoor();
                    }
                }
                if (openWithEnemyGrenade == true) {
                    if (BulletType == 3) {
                        OpenDoor();
                    }
                }
                if (openWithEnemyFlame == true) {
                    if (BulletType == 4) {
                        OpenDoor();
                    }
                }
                if (openWithEnemyKnife == true) {
                    if (BulletType == 5) {
                        OpenDoor();
                    }
                }
            } else {
                if (openWithBullet == true) {
                    if (BulletType == 1) {
                        OpenDoor();
                    }
                }
                if (openWithRocket == true) {
                    if (BulletType == 2) {
                        OpenDoor();
                    }
                }
                if (openWithGrenade == true) {
                    if (BulletType == 3) {
                        OpenDoor();
                    }
                }
                if (openWithFlame == true) {
                    if (BulletType == 4) {
                        OpenDoor();
                    }
                }
                if (openWithKnife == true) {
                    if (BulletType == 5) {
                        OpenDoor();
                    }
                }
            }
        }
    }


    void ShowMessage() {
        if(showLockedDoorMessage == true) {
            if (canMessageBeShown == true)
            { 
                // StartCoroutine runs up to the first yield straight away, so canMessageBeShown is
                // already false before the prefab spawns. A second call in the same frame is
                // therefore blocked.
                StartCoroutine(messageManager());
                GameObject newDoorMessage = Instantiate(lockedDoorMessagePrefab, transform.position, Quaternion.identity);
                SpriteRenderer[] spriteRenderers = newDoorMessage.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer spriteRenderer in spriteRenderers) {
                    // Only child renderers named exactly Image get helpMessageSprite; all other
                    // renderers keep their own sprites.
                    if(spriteRenderer.name == "Image") {
                        spriteRenderer.sprite = helpMessageSprite;
                    }
                }
                // The message lasts one second, which is shorter than the two-second
                // timeBetweenMessages gap.
                Destroy(newDoorMessage.gameObject, 1f);
            }
        }
    }
    IEnumerator messageManager()
    {
        canMessageBeShown = false;
        yield return new WaitForSeconds(timeBetweenMessages);
        canMessageBeShown = true;
    }

    void OnCollisionEnter(Collision collisionInfo) {
    }

    void OnCollisionStay(Collision collisionInfo) {
        // This runs for every contact on every physics step, before the tag and timer checks. The
        // static inventory is read no matter which object is touching.
        DoesPlayerHaveTheRightKey();
        // The test is strict. With damageInterval 2, the door reacts only after more than 2 s have
        // passed since the last opening or since load.
        if(secondsSinceLastDamage > damageInterval) {
            if (collisionInfo.gameObject.CompareTag("Player") || collisionInfo.gameObject.CompareTag("Sidekick")) {
                if (doorRequiresKey == true && playerHasTheRightKey == true) {
                    OpenDoor();
                } else if (doorRequiresKey == false) {
                    OpenDoor();
                } else {
                    Debug.Log("The door is locked!");
                    ShowMessage();
                }
            }
        }
    }

    void OnCollisionExit(Collision collisionInfo) {
    }
}
