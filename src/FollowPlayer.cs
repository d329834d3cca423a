using UnityEngine;

/// <summary>
/// Copies the Player-tagged object's position every frame. The player is looked up once, in Start,
/// so it must exist by then.
/// </summary>
public class FollowPlayer : MonoBehaviour {
    GameObject findPlayer;

    void Start () {
        findPlayer = GameObject.FindWithTag("Player");
    }


    // Update is called once per frame
    void Update () {
        transform.position = findPlayer.transform.position;
    }
}
