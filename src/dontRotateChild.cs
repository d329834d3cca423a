/*
 * Keeps this object's world rotation at its Awake value by rewriting it in every LateUpdate, so a
 * rotating parent doesn't turn it. With usingUnityUI set, it also pins the RectTransform's
 * anchored position to its Awake value.
 */
using UnityEngine;

public class dontRotateChild : MonoBehaviour {
    [SerializeField] protected bool usingUnityUI = false;

    Quaternion rotation;
    RectTransform rectTransform;
    Vector2 startPosition;

    void Awake() {
        if(usingUnityUI) {
            rectTransform = GetComponent<RectTransform>();
            rotation = rectTransform.rotation;
            startPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y);

        } else { 
        rotation = transform.rotation;
        }
    }

    void LateUpdate ()
    {
        if(usingUnityUI) {
            rectTransform.rotation = rotation;
            rectTransform.anchoredPosition = new Vector2(startPosition.x, startPosition.y);
        } else {
            transform.rotation = rotation;
        }
    }
}
