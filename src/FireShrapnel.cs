/*
 * Each time this object is enabled, it spawns an optional explosion effect and fires a fan of
 * bullets from its position. It then destroys itself if killGameObject is set. The two pooled
 * flags decide whether the bullets and the effect come from the Projectiles pool or from plain
 * instantiation. Each bullet takes the muzzle's rotation after the muzzle has turned one more
 * step.
 */
using UnityEngine;
using PathologicalGames;

public class FireShrapnel : MonoBehaviour {

    [SerializeField] protected AudioClip shootSfx = null;

    [SerializeField] protected Transform muzzle = null;
    [SerializeField] protected AudioClip[] speakSFX = null;


    [SerializeField] protected float multiShotRadius = 30;
    [SerializeField] protected bool isBulletPrefabsPooled = false;
    [SerializeField] protected Bullet bulletPrefab = null;

    [SerializeField] protected bool isExplodePrefabPooled = false;
    [SerializeField] protected GameObject explodePrefab = null;

    protected int bulletsToShoot = 8;
    [SerializeField] protected int minBulletsToShoot = 8;
    [SerializeField] protected int maxBulletsToShoot = 8;

    [SerializeField] protected bool killGameObject = true;

    void OnEnable() {

        if (explodePrefab != null) {
            if (isExplodePrefabPooled == true) {
                Transform eDeath = PoolManager.Pools["Projectiles"].Spawn(explodePrefab, transform.position, muzzle.rotation);
            }
            else {
                Instantiate(explodePrefab, transform.position, muzzle.rotation);
            }
        }

        // Unity's integer Random.Range excludes the maximum unless it equals the minimum: 8 and 8
        // gives 8, while 6 and 9 gives 6 to 8. A result of 1 or less fires nothing.
        bulletsToShoot = Random.Range(minBulletsToShoot, maxBulletsToShoot);
        if (bulletsToShoot > 1) {
			
			
			
            for (int i = 0; i < bulletsToShoot; i++) {
                // Each step turns the muzzle by multiShotRadius / count degrees about Z, and the
                // turn persists. For example, 30 over 8 bullets gives 3.75° per shot, so the fan
                // spans 3.75° to 30°.
                muzzle.Rotate(new Vector3(0, 0, (multiShotRadius) / bulletsToShoot));

                if (isBulletPrefabsPooled == true) {
                    Transform bullet = PoolManager.Pools["Projectiles"].Spawn(bulletPrefab.name, transform.position, muzzle.rotation);
                }
                else {
                    Instantiate(bulletPrefab, transform.position, muzzle.rotation);
                }

                // One random speakSFX clip plays at this position for every bullet.
                if (speakSFX.Length > 0) {
                    AudioSource.PlayClipAtPoint(speakSFX[Random.Range(0, speakSFX.Length)], transform.position);
                }
            }
        }
        if (killGameObject == true) {
            Destroy(gameObject);
        }
    }
}
