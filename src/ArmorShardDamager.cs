using UnityEngine;

/// <summary>
/// Gives an "ArmorShard" object hit points. Enemies and props that touch it call TakeDamage,
/// and the shard is destroyed once its hit points run out.
/// </summary>
public class ArmorShardDamager : MonoBehaviour
{
    [SerializeField] protected int startingHP = 3;

    protected int _hp;

    void Awake()
    {
        _hp = startingHP;
    }

    /// <summary>
    /// Lowers the hit points by damageReceived and destroys the shard at zero. Hits after that,
    /// in the same frame, do nothing.
    /// </summary>
    public void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0)
    {
        if (_hp <= 0)
        {
            return;
        }

        _hp = Mathf.Max(0, _hp - damageReceived);
        if (_hp == 0)
        {
            Destroy(gameObject);
        }
    }
}
