using UnityEngine;

/// <summary>
/// Base of the pickups. Whatever touches the pickup is offered to OnActorCollect; when that
/// returns true the pickup is used up and destroyed, and when it returns false the pickup stays
/// where it is.
/// </summary>
public abstract class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Set once the pickup is used, so a second touch in the same frame, before the deferred
    /// Destroy, cannot collect it again.
    /// </summary>
    private bool _collected;

    /// <summary>
    /// Applies the pickup to actor and says whether it was taken.
    /// </summary>
    protected abstract bool OnActorCollect(GameObject actor);

    void OnTriggerEnter(Collider other)
    {
        Collect(other.gameObject);
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        Collect(collisionInfo.gameObject);
    }

    private void Collect(GameObject actor)
    {
        if (_collected)
        {
            return;
        }

        if (OnActorCollect(actor))
        {
            _collected = true;
            Destroy(gameObject);
        }
    }
}
