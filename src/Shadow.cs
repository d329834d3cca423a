using UnityEngine;

/// <summary>
/// Marks a sprite as a shadow. Death effects look for it and leave shadow sprites attached, so
/// they go with the body instead of flying off as a body part.
/// </summary>
public class Shadow : MonoBehaviour
{
}
