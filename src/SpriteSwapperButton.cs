using UnityEngine;

/// <summary>
/// Marks a level button whose sprites change on press. showLevelButton enables it on
/// unlocked levels and disables it on locked ones.
/// </summary>
public class SpriteSwapperButton : MonoBehaviour
{
}
