/*
 * Turns a key pickup's inspector choice into a key number from 1 to 32 when it starts. When the
 * Player or Sidekick touches it, it spawns a short-lived effect, reports that number to
 * KeyInventory.checkIfPlayerHasKeys and removes itself. The inventory indexes its key list at
 * number minus one, so a pickup set to key N needs at least N entries in that list.
 */
using UnityEngine;

public class KeyPickup : MonoBehaviour
{
    /// <summary>
    /// Spawned on every pickup and must be assigned, since Instantiate is called on it without a
    /// check.
    /// </summary>
    [SerializeField]
    protected GameObject sfxPrefab;

    /// <summary>
    /// Declaration order matters: Start maps each member to its position plus one, so BlueKey is 1,
    /// RedKey is 3 and Key32 is 32.
    /// </summary>
    public enum Keys { BlueKey, GreenKey, RedKey, YellowKey, Key05, Key06, Key07, Key08, Key09, Key10, Key11, Key12, Key13, Key14, Key15, Key16, Key17,
     Key18, Key19, Key20, Key21, Key22, Key23, Key24, Key25, Key26, Key27, Key28, Key29, Key30, Key31, Key32
     };
    /// <summary>
    /// Chosen per pickup in the inspector; BlueKey by default, which becomes key number 1.
    /// </summary>
    public Keys keyType = Keys.BlueKey;
    /// <summary>
    /// Stays 0 until Start runs or if keyType has no matching case, and a 0 falls through to key 1
    /// on pickup.
    /// </summary>
    int keyTypeIs;

    void Start()
    {
        // Every enum member has a case, so the result always equals the member's position plus
        // one. For example, Key05 (fifth member) gives 5. A member added without a case leaves the
        // value at 0.
        switch(keyType)
        {
            case Keys.BlueKey:
            keyTypeIs = 1;
            break;
            case Keys.GreenKey:
            keyTypeIs = 2;
            break;
            case Keys.RedKey:
            keyTypeIs = 3;
            break;
            case Keys.YellowKey:
            keyTypeIs = 4;
            break;
            case Keys.Key05:
            keyTypeIs = 5;
            break;
            case Keys.Key06:
            keyTypeIs = 6;
            break;
            case Keys.Key07:
            keyTypeIs = 7;
            break;
            case Keys.Key08:
            keyTypeIs = 8;
            break;
            case Keys.Key09:
            keyTypeIs = 9;
            break;
            case Keys.Key10:
            keyTypeIs = 10;
            break;
            case Keys.Key11:
            keyTypeIs = 11;
            break;
            case Keys.Key12:
            keyTypeIs = 12;
            break;
            case Keys.Key13:
            keyTypeIs = 13;
            break;
            case Keys.Key14:
            keyTypeIs = 14;
            break;
            case Keys.Key15:
            keyTypeIs = 15;
            break;
            case Keys.Key16:
            keyTypeIs = 16;
            break;
            case Keys.Key17:
            keyTypeIs = 17;
            break;
            case Keys.Key18:
            keyTypeIs = 18;
            break;
            case Keys.Key19:
            keyTypeIs = 19;
            break;
            case Keys.Key20:
            keyTypeIs = 20;
            break;
            case Keys.Key21:
            keyTypeIs = 21;
            break;
            case Keys.Key22:
            keyTypeIs = 22;
            break;
            case Keys.Key23:
            keyTypeIs = 23;
            break;
            case Keys.Key24:
            keyTypeIs = 24;
            break;
            case Keys.Key25:
            keyTypeIs = 25;
            break;
            case Keys.Key26:
            keyTypeIs = 26;
            break;
            case Keys.Key27:
            keyTypeIs = 27;
            break;
            case Keys.Key28:
            keyTypeIs = 28;
            break;
            case Keys.Key29:
            keyTypeIs = 29;
            break;
            case Keys.Key30:
            keyTypeIs = 30;
            break;
            case Keys.Key31:
            keyTypeIs = 31;
            break;
            case Keys.Key32:
            keyTypeIs = 32;
            break;
        }
    
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
         // Either tag collects the key. Both go into the same shared static inventory.
         if(collisionInfo.gameObject.CompareTag("Player") || collisionInfo.gameObject.CompareTag("Sidekick"))
        {
            print("Pickup Key");
            // Placed one unit toward negative z from the pickup, so the effect sits in front of it
            // along that axis.
            GameObject tmpFx = Instantiate(sfxPrefab, transform.position - Vector3.forward, Quaternion.identity);
            // The effect object is removed after one second whatever it contains.
            Destroy(tmpFx.gameObject, 1);

            // Each branch passes the same number it tests, so the chain behaves like calling
            // checkIfPlayerHasKeys(keyTypeIs) for 2 through 32.
            if (keyTypeIs == 32)
            {
                KeyInventory.checkIfPlayerHasKeys(32);
            }
            else if (keyTypeIs == 31)
            {
                KeyInventory.checkIfPlayerHasKeys(31);
            }
            else if (keyTypeIs == 30)
            {
                KeyInventory.checkIfPlayerHasKeys(30);
            }
            else if (keyTypeIs == 29)
            {
                KeyInventory.checkIfPlayerHasKeys(29);
            }
            else if (keyTypeIs == 28)
            {
                KeyInventory.checkIfPlayerHasKeys(28);
            }
            else if (keyTypeIs == 27)
            {
                KeyInventory.checkIfPlayerHasKeys(27);
            }
            else if (keyTypeIs == 26)
            {
                KeyInventory.checkIfPlayerHasKeys(26);
            }
            else if (keyTypeIs == 25)
            {
                KeyInventory.checkIfPlayerHasKeys(25);
            }
            else if (keyTypeIs == 24)
            {
                KeyInventory.checkIfPlayerHasKeys(24);
            }
            else if (keyTypeIs == 23)
            {
                KeyInventory.checkIfPlayerHasKeys(23);
            }
            else if (keyTypeIs == 22)
            {
                KeyInventory.checkIfPlayerHasKeys(22);
            }
            else if (keyTypeIs == 21)
            {
                KeyInventory.checkIfPlayerHasKeys(21);
            }
            else if (keyTypeIs == 20)
            {
                KeyInventory.checkIfPlayerHasKeys(20);
            }
            else if (keyTypeIs == 19)
            {
                KeyInventory.checkIfPlayerHasKeys(19);
            }
            else if (keyTypeIs == 18)
            {
                KeyInventory.checkIfPlayerHasKeys(18);
            }
            else if (keyTypeIs == 17)
            {
                KeyInventory.checkIfPlayerHasKeys(17);
            }
            else if (keyTypeIs == 16)
            {
                KeyInventory.checkIfPlayerHasKeys(16);
            }
            else if (keyTypeIs == 15)
            {
                KeyInventory.checkIfPlayerHasKeys(15);
            }
            else if (keyTypeIs == 14)
            {
                KeyInventory.checkIfPlayerHasKeys(14);
            }
            else if (keyTypeIs == 13)
            {
                KeyInventory.checkIfPlayerHasKeys(13);
            }
            else if (keyTypeIs == 12)
            {
                KeyInventory.checkIfPlayerHasKeys(12);
            }
            else if (keyTypeIs == 11)
            {
                KeyInventory.checkIfPlayerHasKeys(11);
            }
            else if (keyTypeIs == 10)
            {
                KeyInventory.checkIfPlayerHasKeys(10);
            }
            else if (keyTypeIs == 9)
            {
                KeyInventory.checkIfPlayerHasKeys(9);
            }
            else if (keyTypeIs == 8)
            {
                KeyInventory.checkIfPlayerHasKeys(8);
            }
            else if (keyTypeIs == 7)
            {
                KeyInventory.checkIfPlayerHasKeys(7);
            }
            else if (keyTypeIs == 6)
            {
                KeyInventory.checkIfPlayerHasKeys(6);
            }
            else if (keyTypeIs == 5)
            {
                KeyInventory.checkIfPlayerHasKeys(5);
            }
            else if (keyTypeIs == 4)
            {
                KeyInventory.checkIfPlayerHasKeys(4);
            }
            else if (keyTypeIs == 3)
            {
                KeyInventory.checkIfPlayerHasKeys(3);
            }
            else if (keyTypeIs == 2)
            {
                KeyInventory.checkIfPlayerHasKeys(2);
            }
            else
            {
                // Reached for key 1 and for any value not tested above, including 0.
                KeyInventory.checkIfPlayerHasKeys(1);
            }
            
            // Removed even when the inventory already shows this key. The inventory skips keys
            // whose icon is already active, so a duplicate pickup changes nothing there.
            Destroy(gameObject);
        }
    }
}
