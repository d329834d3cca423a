/*
 * While its sidekick is a prisoner, spawns the speech bubble prefab as a child at random intervals
 * between minSeconds and maxSeconds. A sidekick that is not a prisoner at Awake never starts the
 * cycle.
 */
using UnityEngine;

public class sidekickSpeechBubble : MonoBehaviour
{

    // SIDEKICK COMMUNICATION

    [SerializeField]
    protected GameObject speechBubblePrefab;
    private float secondsBetweenSpeechBubble;

    [SerializeField]
    protected float minSeconds = 5;
    [SerializeField]
    protected float maxSeconds = 10;

    private bool stopLaunchingSpeechBubbles;

    void Awake() {

        if (!gameObject.GetComponent<Sidekick>().isPrisoner) {
            stopLaunchingSpeechBubbles = true;
        }
        else {
            RollTheDice();
        }

    }


    void Update() {

        // Freeing only sets the flag. The Invoke loop keeps rescheduling itself, but SpeechBubble
        // spawns nothing from then on.
        if (gameObject.GetComponent<Sidekick>().sidekickIsFree && !stopLaunchingSpeechBubbles) {
            stopLaunchingSpeechBubbles = true;
        }

    }


    void RollTheDice() {
        secondsBetweenSpeechBubble = Random.Range(minSeconds, maxSeconds);
        SpeechBubble();
        Invoke("RollTheDice", secondsBetweenSpeechBubble);
    }

    void SpeechBubble() {

        if (speechBubblePrefab != null && !stopLaunchingSpeechBubbles) {
            GameObject speechBubble = Instantiate(speechBubblePrefab, transform.position, Quaternion.identity); //spawn object
            speechBubble.transform.parent = gameObject.transform;
        }

    }

}
