/*
 * On collision with an object tagged Player, spawns an effect one unit toward negative z from this
 * object, removes it after one second, and sets the static LevelControl.isLevelComplete flag; no
 * scene is loaded here.
 */
using UnityEngine;

public class TouchObjectToWinLevel : MonoBehaviour
{

    private bool destroyObjectOnTouch;


    [SerializeField]
    protected GameObject sfxPrefab; // Explosion of some sort

    void OnCollisionEnter(Collision collisionInfo) {
        if (collisionInfo.gameObject.CompareTag("Player")) {

            print("PLAYER TOUCHED OBJECT TO WIN LEVEL!");

            GameObject effectSFX = Instantiate(sfxPrefab, transform.position - Vector3.forward, Quaternion.identity);
            Destroy(effectSFX.gameObject, 1);

            LevelControl.isLevelComplete = true;

            if (destroyObjectOnTouch) {
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionStay(Collision collisionInfo) {

    }

    void OnCollisionExit(Collision collisionInfo) {

    }
}
