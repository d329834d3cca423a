/*
 * Shows and hides one existing bubble object in a loop while its sidekick is a prisoner, rather
 * than spawning copies. Awake hides it and, for a prisoner, starts RollTheDice, which shows the
 * bubble, schedules its own next run, and schedules a hide. Once the sidekick is free, Update sets
 * the stop flag and hides the bubble. The scheduled calls keep firing, but SpeechBubbleOn no
 * longer shows anything.
 */
using UnityEngine;

public class sidekickSpeechBubbleTrueFalse : MonoBehaviour
{
    // SIDEKICK COMMUNICATION

    [SerializeField]
    protected GameObject speechBubblePrefab;
    private float ActivateSecondsBetweenSpeechBubble;
    private float DeactivateSecondsBetweenSpeechBubble;

    [SerializeField]
    protected float ActivateSecondsMin = 4;
    [SerializeField]
    protected float ActivateSecondsMax = 4;

    public float DeactivateSecondsMin = 2;
    public float DeactivateSecondsMax = 2;

    private bool stopLaunchingSpeechBubbles;

    void Start() {
        // Awake already hides the bubble; this repeats it after other Awake calls have run, but
        // not for a prisoner, whose cycle has just shown it.
        if (stopLaunchingSpeechBubbles) {
            speechBubblePrefab.gameObject.SetActive(false);
        }
    }

    void Awake() {
        // Used before any null check, so the field must be assigned in the inspector.
        speechBubblePrefab.gameObject.SetActive(false);

        if (!gameObject.GetComponent<Sidekick>().isPrisoner) {
            stopLaunchingSpeechBubbles = true;
        }
        else {
            RollTheDice();
        }

    }


    void Update() {

        if (gameObject.GetComponent<Sidekick>().sidekickIsFree && !stopLaunchingSpeechBubbles) {
            stopLaunchingSpeechBubbles = true;
            SpeechBubbleOff();
        }

    }


    void RollTheDice() {
        ActivateSecondsBetweenSpeechBubble = Random.Range(ActivateSecondsMin, ActivateSecondsMax);
        DeactivateSecondsBetweenSpeechBubble = Random.Range(DeactivateSecondsMin, DeactivateSecondsMax);
        SpeechBubbleOn();
        // With the defaults, each cycle lasts 4 seconds and the hide fires 2 seconds in, so the
        // bubble is shown for 2 seconds and hidden for 2.
        Invoke("RollTheDice", ActivateSecondsBetweenSpeechBubble);
        Invoke("SpeechBubbleOff", DeactivateSecondsBetweenSpeechBubble);
    }

    void SpeechBubbleOn() {

        if (speechBubblePrefab != null && !stopLaunchingSpeechBubbles) {
            speechBubblePrefab.gameObject.SetActive(true);
            speechBubblePrefab.transform.parent = gameObject.transform;
        }

    }

    void SpeechBubbleOff() {
        speechBubblePrefab.gameObject.SetActive(false);
    }
}
