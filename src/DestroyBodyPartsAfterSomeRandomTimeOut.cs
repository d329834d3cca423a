using UnityEngine;

/// <summary>
/// Added to body parts flung off on death, so they lie around for a while and then vanish one
/// by one instead of all at once.
/// </summary>
public class DestroyBodyPartsAfterSomeRandomTimeOut : MonoBehaviour
{
    /// <summary>
    /// Shortest and longest time in seconds a part stays. The component is added from code, so
    /// these defaults are what the parts use.
    /// </summary>
    [SerializeField] protected float minSecondsBeforeDestroy = 3f;
    [SerializeField] protected float maxSecondsBeforeDestroy = 8f;

    void Start()
    {
        Destroy(gameObject, Random.Range(minSecondsBeforeDestroy, maxSecondsBeforeDestroy));
    }
}
