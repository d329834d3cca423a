/*
 * Heals one assigned enemy at a fixed interval. While enabled, each frame adds elapsed time to a
 * timer, and once the timer passes the interval the configured amount goes to the enemy's
 * GenericEnemy component and the count restarts.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GiveEnemyHealthOverTime : MonoBehaviour
{
    private float secondsSinceLastItemDrop;

    public GameObject enemyGameObject;

    public bool giveHealthBoostAfterSomeTime = true;
    public float numberOfSecondsBetweenHealthBoost = 5;
    public int amountOfHealthPerBoost = 10;

    void Update()
    {
        if(giveHealthBoostAfterSomeTime)
        {
            // The check is strictly greater-than, and the frame that crosses the interval only
            // adds time, so the boost fires one frame later.
            if(secondsSinceLastItemDrop > numberOfSecondsBetweenHealthBoost)
            {
                GiveEnemyHealthBoost();
            }
            else
            {
                secondsSinceLastItemDrop += Time.deltaTime;
            }
        }
    }

    void GiveEnemyHealthBoost()
    {
        enemyGameObject.GetComponent<GenericEnemy>().EnemyReceiveHealth(amountOfHealthPerBoost);
        secondsSinceLastItemDrop = 0;
    }
}
