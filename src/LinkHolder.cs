using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps a list of link strings set in the inspector; nothing here reads them.
/// </summary>
public class LinkHolder : MonoBehaviour
{
    //This class is just to hold web links I want to share
    
    [SerializeField]
    protected string[] usefulLinks;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
