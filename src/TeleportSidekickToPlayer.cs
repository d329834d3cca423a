using UnityEngine;

/// <summary>
/// Pulls a freed sidekick back toward the player when it strays too far.
/// </summary>
public class TeleportSidekickToPlayer : MonoBehaviour
{
    public float maxDistanceFromPlayer = 10f;

    public float teleportDivider = 1.9f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Player.Current == null) {
            return;
        }

        float playerToSidekickDistance = Vector3.Distance(Player.Current.transform.position, transform.position);

        if (playerToSidekickDistance > maxDistanceFromPlayer && gameObject.GetComponent<Sidekick>().sidekickIsFree) {
            // Divides the sidekick's offset from the player, so with the divider 1.9 it lands just on
            // the sidekick's side of the midpoint; e.g. player at 0 and sidekick at 19 gives 10.
            transform.position = Player.Current.transform.position + (transform.position - Player.Current.transform.position) / teleportDivider;
        }
    }
}
