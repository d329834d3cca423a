using UnityEngine;

public class LoopAnimation : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Sets the Animation component to loop again every frame, so it needs an Animation on the
        // same object.
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
    }
}
