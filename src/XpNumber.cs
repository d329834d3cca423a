/*
 * Shows a floating XP change. Each method writes the amount into its own TextMesh and fires the
 * GetXP or LoseXP trigger, which the Animator controller must define.
 */
using UnityEngine;

public class XpNumber : MonoBehaviour
{
    [SerializeField]
    protected Animator XpNumberAnimator;
    [SerializeField]
    protected TextMesh GetXpText;
    [SerializeField]
    protected TextMesh LoseXpText;

    //------------------------------------------------------------------------------

    public void UpdateGetXP(int GetXpNumber)
    {
        // An amount of 25 shows as "+25 XP".
        GetXpText.text = "+" + GetXpNumber + " XP";
        XpNumberAnimator.SetTrigger("GetXP");
    }

    //------------------------------------------------------------------------------

    public void UpdateLoseXP(int LoseXpNumber)
    {
        LoseXpText.text = LoseXpNumber + " XP";
        XpNumberAnimator.SetTrigger("LoseXP");
    }
}
