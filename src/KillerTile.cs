/*
 * Damages whatever tagged character touches this tile by calling the TakeDamage method on that
 * object's Player, Sidekick or GenericEnemy component. The tile's position and the collision's
 * relative velocity are passed along. The three tag checks are separate, but a GameObject has one
 * tag, so at most one runs per collision.
 */
using UnityEngine;

public class KillerTile : MonoBehaviour
{
    /// <summary>
    /// Damage given to any of the three target kinds on each contact.
    /// </summary>
    [SerializeField]
    protected int damageInflicted = 1;

    void OnCollisionEnter(Collision collisionInfo)
    {
        if(collisionInfo.gameObject.CompareTag("Player"))
        {
            Debug.Log("---------> Killer Tile PLAYER collision <-----------");
            // GetComponent is not checked, so a Player-tagged object without a Player component
            // throws here.
            collisionInfo.gameObject.GetComponent<Player>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("What is this part in quotes?"), 0); //Any enemy can use this generic function call
        }

        if(collisionInfo.gameObject.CompareTag("Sidekick"))
        {
            Debug.Log("---------> Killer Tile SIDEKICK collision <-----------");
            collisionInfo.gameObject.GetComponent<Sidekick>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("What is this part in quotes?"), 0); //Any enemy can use this generic function call
        }

        if(collisionInfo.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("---------> Killer Tile ENEMY collision <-----------");
            collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("What is this part in quotes?"), 0); //Any enemy can use this generic function call
        }
        
    }
}
