/*
 * Start runs as a coroutine. It spawns the explosion effect, then instantiates bullets one at a
 * time with delayBetweenShots between them, turning the muzzle each time. The object is destroyed
 * only after the whole volley has fired. The count and angle rules are the same as in
 * FireShrapnel.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class FireShrapnelDelay : MonoBehaviour
{

    [SerializeField] protected AudioClip shootSfx = null;

    [SerializeField] protected Transform muzzle = null;
    [SerializeField] protected AudioClip[] speakSFX = null;


    [SerializeField] protected float multiShotRadius = 30;
    [SerializeField] protected Bullet bulletPrefab = null;

    [SerializeField] protected bool isExplodePrefabPooled = false;
    [SerializeField] protected GameObject explodePrefab = null;

    [SerializeField] protected int bulletsToShoot = 8;
    [SerializeField] protected int minBulletsToShoot = 8;
    [SerializeField] protected int maxBulletsToShoot = 8;
    [SerializeField] protected float delayBetweenShots = 0.001f;

    [SerializeField] protected bool killGameObject = true;

    IEnumerator Start()
    {
            if (isExplodePrefabPooled == true)
            {
                Transform eDeath = PoolManager.Pools["Projectiles"].Spawn(explodePrefab, transform.position, muzzle.rotation);
            }
            else
            {
                Instantiate(explodePrefab, transform.position, muzzle.rotation);
            }

        // The maximum is excluded unless it equals the minimum, so 8 and 8 always gives 8.
        bulletsToShoot = Random.Range(minBulletsToShoot, maxBulletsToShoot);
        if (bulletsToShoot > 1)
        {
            for (int i = 0; i < bulletsToShoot; i++)
            {
                // With 30 degrees and 8 bullets, each shot turns the muzzle 3.75° further about Z.
                muzzle.Rotate(new Vector3(0, 0, (multiShotRadius) / bulletsToShoot));

                    Instantiate(bulletPrefab, transform.position, muzzle.rotation);

                // WaitForSeconds resumes on a later frame, so even the 0.001 s default costs at
                // least one frame per bullet. Each bullet's clip plays after its wait, not as the
                // bullet spawns.
                yield return new WaitForSeconds(delayBetweenShots);
                if (speakSFX.Length > 0)
                {
                    AudioSource.PlayClipAtPoint(speakSFX[Random.Range(0, speakSFX.Length)], transform.position);
                }
            }
        }
        // The object is destroyed only here, after the loop, so the coroutine isn't cut off
        // mid-volley. If killGameObject is false, the muzzle stays turned through the full sweep.
        if (killGameObject == true)
        {
            Destroy(gameObject);
        }
    }
}
