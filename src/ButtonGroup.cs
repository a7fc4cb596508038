/*
 * Drives a fold-out menu of buttons behind a control button. Expand hides the control button, then
 * plays each button's "Show" trigger 0.1 s apart in array order, enables the buttons and schedules
 * a collapse after autoCollapseDelay. Collapse works in reverse: it disables the buttons first,
 * hides them last-to-first, then brings the control button back. The pending auto-collapse is a
 * named Invoke of CollapseTrue, so CancelAutoCollapse and ResetAutoCollapse can find it and drop
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ButtonGroup : MonoBehaviour {

    public Button controlButton;

    public Animator controlButtonAnim;

    public Button[] buttons;

    /// <summary>
    /// Walked by index for the staggered animation, while buttons is walked on its own, so the two
    /// arrays are never indexed against each other.
    /// </summary>
    public Animator[] buttonAnim;

    public float autoCollapseDelay;

    // Use this for initialization
    void Start () {
        
    }

    //Expand
    public void Expand(bool hideControlButton)
    {
        StartCoroutine(_Expand(hideControlButton));
    }

    public IEnumerator _Expand(bool hideControlButton)
    {
        //Hide the trigger button
        if (hideControlButton)
        {
            // The state check keeps a Hide trigger from being queued when the control button is
            // already hidden.
            if (!controlButtonAnim.GetCurrentAnimatorStateInfo(0).IsName("Hide"))
            {
                controlButtonAnim.SetTrigger("Hide");

                controlButton.interactable = false;
            }
        }

        //Show button one by one
        for (int i = 0; i < buttonAnim.Length; i++)
        {
            // The wait comes before each button, so with three animators the last one shows 0.3 s
            // after the call.
            yield return new WaitForSeconds(0.1f);

            if (!buttonAnim[i].GetCurrentAnimatorStateInfo(0).IsName("Show"))
            {
                buttonAnim[i].SetTrigger("Show");
            }
        }

        // Buttons become clickable only after every Show trigger has been set.
        foreach (Button button in buttons)
        {
            button.interactable = true;
        }

        AutoCollapse();
    }

    //Collapse
    public void Collapse(bool showControlButton = true)
    {
        // A collapse drops the pending auto-collapse, so it cannot fold a later expand early.
        CancelAutoCollapse();
        StartCoroutine(_Collapse(showControlButton));
    }

    /// <summary>
    /// Parameterless wrapper because Invoke calls a method by name and cannot pass arguments.
    /// </summary>
    public void CollapseTrue()
    {
        Collapse(true);
    }

    public IEnumerator _Collapse(bool showControlButton)
    {
        // Disabled before the animation starts, so nothing can be clicked while the buttons fold
        // away.
        foreach (Button button in buttons)
        {
            button.interactable = false;
        }

        //Hide button one by one
        for (int i = buttonAnim.Length - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.1f);

            if (!buttonAnim[i].GetCurrentAnimatorStateInfo(0).IsName("Hide"))
            {
                buttonAnim[i].SetTrigger("Hide");
            }
        }

        //Show the trigger button
        if (showControlButton)
        {
            if (!controlButtonAnim.GetCurrentAnimatorStateInfo(0).IsName("Show"))
            {
                controlButtonAnim.SetTrigger("Show");

                controlButton.interactable = true;
            }
        }
    }

    public void AutoCollapse()
    {
        Invoke("CollapseTrue", autoCollapseDelay);
    }

    public void ResetAutoCollapse()
    {
        CancelAutoCollapse();
        AutoCollapse();
    }

    public void CancelAutoCollapse()
    {
        if (IsInvoking("CollapseTrue"))
        {
            CancelInvoke("CollapseTrue");
        }
    }
}
