using UnityEngine;

/// <summary>
/// Anything a projectile, a touch or an explosion can hurt. whoDidTheDamage is "Player",
/// "Sidekick", "Enemy" or "Nobody", and whatTypeOfBullet is 0 touch, 1 bullet, 2 rocket,
/// 3 grenade, 4 flame, 5 knife, 6 mine or 7 explosion; the kill and death statistics read both.
/// </summary>
public interface Damageable
{
    void TakeDamage(Vector3 position, Vector3 velocity, int damageReceived, string whoDidTheDamage = "Nobody", int whatTypeOfBullet = 0);
}
