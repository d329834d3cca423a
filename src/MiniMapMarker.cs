using UnityEngine;

/// <summary>
/// Marks an object that the mini map shows. Removing the component takes the object off the
/// map, as happens to a rescued sidekick.
/// </summary>
public class MiniMapMarker : MonoBehaviour
{
}
