using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Hitbox that damages enemies and props it touches while the static isAttacking flag is on.
/// </summary>
public class MeleeAttack : MonoBehaviour
{
    [SerializeField]
    protected LayerMask layerMask;

    [SerializeField]
    protected bool doDamageToPlayer;

    [SerializeField]
    protected bool isWallFxPooled;

    [SerializeField]
    protected GameObject hitWallFxPrefab;

    [SerializeField]
    protected int damageInflicted = 1;

    /// <summary>
    /// Static, so one value is shared by every MeleeAttack at once.
    /// </summary>
    public static bool isAttacking = true;
    public float waitSecondsBeforeDestroyWallHit = 1;

    void Awake()
    {
        // Matches the hitbox size to the player's scale so the reach grows or shrinks with the
        // player.
        if(Player.playerScaleEnabled)
        {
            // Only x and y follow the new scale; z stays at the default.
            transform.localScale = new Vector3(Player.newPlayerScale, Player.newPlayerScale, Player.defaultPlayerScale); //Enabling this needs to happen on both OF the attack hitbox effects and not just one of them
        }
        else
        {
            transform.localScale = new Vector3(Player.defaultPlayerScale, Player.defaultPlayerScale, Player.defaultPlayerScale); //Enabling this needs to happen on both OF the attack hitbox effects and not just one of them
        }
    }

    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        // A Sandbag takes the damage if it has one; otherwise the object must carry a
        // GenericEnemy.
        if(isAttacking && collisionInfo.gameObject.CompareTag("Enemy")) //Only work this way when attacking. That makes sense I think.
        {
            Sandbag sandbagScript = collisionInfo.gameObject.GetComponent<Sandbag>(); //This could be null
            if(sandbagScript)
            {
                collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 0); //Any enemy can use this generic function call
            }
            else
            {
                collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 0); //Any enemy can use this generic function call
            }
        }

        // Props go through the same Sandbag-or-GenericEnemy path as enemies, so a prop with
        // neither component fails here.
        if(isAttacking && collisionInfo.gameObject.CompareTag("Prop")) //Only work this way when attacking. That makes sense I think.
        {
            Sandbag sandbagScript = collisionInfo.gameObject.GetComponent<Sandbag>(); //This could be null
            if(sandbagScript)
            {
                collisionInfo.gameObject.GetComponent<Sandbag>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 0); //Any enemy can use this generic function call
            }
            else
            {
                collisionInfo.gameObject.GetComponent<GenericEnemy>().TakeDamage(transform.position, collisionInfo.relativeVelocity, damageInflicted, ("Nobody"), 0); //Any enemy can use this generic function call
            }

            Debug.Log("I hit a prop!!!");
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        
    }
}
