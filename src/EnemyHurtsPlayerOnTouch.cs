/*
 * When an Enemy-tagged object stays in contact with this object, Player.Current loses one HP and a
 * one-second blood effect spawns at the player's position. This happens at most once per
 * damageInterval seconds, timed by the per-frame counter in Update.
 */
using UnityEngine;

public class EnemyHurtsPlayerOnTouch : MonoBehaviour {
    [SerializeField] protected GameObject bloodPrefab = null;
    float secondsSinceLastDamage = 0;
	
    public int damageInterval = 2;

    void OnCollisionEnter(Collision collisionInfo) {
    }

    void OnCollisionStay(Collision collisionInfo) {
        // The test is strict, so with damageInterval 2 the hits land more than two seconds apart.
        if (secondsSinceLastDamage > damageInterval) {
            if (collisionInfo.gameObject.CompareTag("Enemy")) {
                Debug.Log("Damage Enemy Touched Player!!!");

                Vector3 PlayerTransform = Player.Current.transform.position;
                print("Transform=" + PlayerTransform);

                GameObject Hit = Instantiate(bloodPrefab, PlayerTransform, Quaternion.identity);
                Destroy(Hit.gameObject, 1f);

                Player.Current.HP -= 1;
                secondsSinceLastDamage = 0;
            }

        }
    }

    void OnCollisionExit(Collision collisionInfo) {
    }

    void Update() {
        secondsSinceLastDamage += Time.deltaTime;
    }
}
