/*
 * Mine that damages the Player or Sidekick on contact and can remove itself after a timer. For the
 * Player, nothing happens while Player.invincibilityEnabled is set. Otherwise an explosion effect
 * is spawned, the mine is optionally destroyed, and the Player takes damage. The Sidekick branch
 * has no invincibility check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mine : MonoBehaviour
{
    [SerializeField]
    protected bool disappearAfterSomeTime;

    public static bool invincibilityEnabled = false;
    public float DestroyInSeconds;

    [SerializeField]
    protected GameObject explodeAnimPrefab;

    [SerializeField]
    protected int damageInflicted = 1;

    public float DestroyExplodePrefabInSeconds = 1;

    [SerializeField]
    protected bool getsDestroyed = true;

    void Awake()
    {
        if(disappearAfterSomeTime)
        {
            // The countdown starts in Awake, so it runs from when the mine is created or loaded,
            // not from first contact.
            Destroy(gameObject, DestroyInSeconds);
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if(collisionInfo.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player Stepped on Mine!!!");
            Debug.Log("Player invincibilityEnabled = " + Player.invincibilityEnabled);

            if(!Player.invincibilityEnabled)
            {
                GameObject tmpFx = Instantiate(explodeAnimPrefab, transform.position - Vector3.forward, Quaternion.identity);
                // The Player branch uses the configurable lifetime, while the Sidekick branch uses
                // a fixed one second.
                Destroy(tmpFx.gameObject, DestroyExplodePrefabInSeconds);

                if(getsDestroyed)
                {
                    // Unity defers the object's destruction to the end of the frame, so the
                    // TakeDamage call below still runs and reads this mine's position.
                    Destroy(gameObject);
                }
                
                // The last argument is 6 here, where KillerTile passes 0.
                collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 6);
            }
            
        }
        else if(collisionInfo.gameObject.CompareTag("Sidekick"))
        {
            Debug.Log("Sidekick Stepped on Mine!!!");

            GameObject tmpFx = Instantiate(explodeAnimPrefab, transform.position - Vector3.forward, Quaternion.identity);
            Destroy(tmpFx.gameObject, 1);

            if(getsDestroyed)
            {
                Destroy(gameObject);
            }

            // Runs even when getsDestroyed is false, so a mine that stays keeps hurting the
            // Sidekick on each new contact.
            collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 6);
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        
    }
}
