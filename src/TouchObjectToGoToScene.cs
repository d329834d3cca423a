/*
 * When an object tagged Player collides with this one, spawns a short-lived effect, sets the
 * static level-complete flag, and starts a coroutine that loads the named scene after the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchObjectToGoToScene : MonoBehaviour
{

    public bool turnOffColliderOnTouch;
    public string gotoSceneNameOnComplete;

    [SerializeField]
    protected GameObject sfxPrefab; // Explosion of some sort

    public float secondsToWaitBeforeLevelComplete = 1;

    protected IEnumerator LevelComplete() {
        yield return new WaitForSeconds(secondsToWaitBeforeLevelComplete);
        SceneManager.LoadScene(gotoSceneNameOnComplete);
    }

    void OnCollisionEnter(Collision collisionInfo) {
        if (collisionInfo.gameObject.CompareTag("Player")) {

            print("PLAYER TOUCHED OBJECT TO WIN LEVEL!");

            // The effect is placed one unit toward negative z in world space from this object and
            // removed after one second.
            GameObject effectSFX = Instantiate(sfxPrefab, transform.position - Vector3.forward, Quaternion.identity);
            Destroy(effectSFX.gameObject, 1);

            StartCoroutine(LevelComplete());

            LevelControl.isLevelComplete = true;

            // If the collider stays on, every new contact spawns another effect and starts another
            // delayed load.
            if (turnOffColliderOnTouch) {
                GetComponent<Collider>().enabled = false;
            }
        }
    }

    void OnCollisionStay(Collision collisionInfo) {

    }

    void OnCollisionExit(Collision collisionInfo) {

    }
}
