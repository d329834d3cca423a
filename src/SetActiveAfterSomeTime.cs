/*
 * Hides ObjectToHide when this component wakes, then a coroutine waits HideInSeconds and activates
 * it again, making it appear late.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetActiveAfterSomeTime : MonoBehaviour
{
    public float HideInSeconds;
    public GameObject ObjectToHide;

    private void Awake()
    {
        ObjectToHide.SetActive(false);
        StartCoroutine(HideGameObject());
    }
    IEnumerator HideGameObject()
    {
        yield return new WaitForSeconds(HideInSeconds);
        ObjectToHide.SetActive(true);
    }
}
