/*
 * Each frame, copies the position and rotation of the Player-tagged object found on the previous
 * frame, then searches again. While none is found, the object stays where it is.
 */
using UnityEngine;

public class MoveMeToPlayerAndRotate :MonoBehaviour
{
    GameObject findPlayer;

    void Start()
    {
        FindPlayer();
    }
    void FindPlayer()
    {
        findPlayer = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        if (findPlayer != null)
        {
            transform.position = findPlayer.transform.position;
            transform.rotation = findPlayer.transform.rotation;
        }
        FindPlayer();
    }
}
