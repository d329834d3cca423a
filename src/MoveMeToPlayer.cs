/*
 * Each frame, snaps this object to the Player-tagged object found on the previous frame, then
 * searches again, so it stops following when none exists.
 */
using UnityEngine;

public class MoveMeToPlayer : MonoBehaviour {
    GameObject findPlayer;

    void Start () {
        FindPlayer();
    }
    void FindPlayer() {
        findPlayer = GameObject.FindWithTag("Player");
    }

    void Update () {
        if (findPlayer != null) {
            transform.position = findPlayer.transform.position;
        }
        FindPlayer();
    }
}
