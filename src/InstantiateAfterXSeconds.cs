/*
 * Spawns one copy of afterDeathPrefab a set time after this object starts, taking it from the
 * "Projectiles" pool or creating it with Instantiate. Start launches the coroutine only once, so
 * each object produces at most one copy, and a null prefab produces none.
 */
using System.Collections;

using System.Collections.Generic;

using Rotorz.PixelCameraKit;

using UnityEngine;

using UnityEngine.UI;

using Play.Sound;


using UnityEngine.Serialization;

using JaldeVia.CameraAnimations;

using PathologicalGames;








using UnityEngine.SceneManagement;


using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;



public class InstantiateAfterXSeconds : MonoBehaviour
{

    [SerializeField]

    protected bool isAfterDeathPrefabPooled = false;



    [SerializeField]

    protected GameObject afterDeathPrefab;



    [SerializeField]

    public float afterXSeconds;



    private void Start()
    {

        StartCoroutine(SpawnAfterDelay());

    }



    IEnumerator SpawnAfterDelay()
    {

        // WaitForSeconds runs on scaled time, so a timeScale of 0 holds the spawn back.
        yield return new WaitForSeconds(afterXSeconds);



        if (afterDeathPrefab != null)

        {

            if (isAfterDeathPrefabPooled)

            {

                // The copy goes one unit along negative world z from this object, with no
                // rotation.
                Transform explosion = PoolManager.Pools["Projectiles"].Spawn(afterDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);

            }

            else

            {

                GameObject explosion = Instantiate(afterDeathPrefab, transform.position - Vector3.forward, Quaternion.identity);

            }

        }
    }
}
