using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward effect that flies toward the top bar when coins or medals are won. Its owner
/// switches it on, sets the amount to show and switches it off again when the effect is over.
/// </summary>
public class TweenFxToTopUI : MonoBehaviour
{
    [SerializeField] protected Text amountText;

    /// <summary>
    /// Shows the amount won on the effect.
    /// </summary>
    public void UpdateNumberAmount(int amount)
    {
        amountText.text = amount.ToString();
    }
}
