/*
 * A radio-style checkbox: Check and Uncheck keep the checkmark image in step with isChecked, and
 * checking one box unchecks every listed sibling. Unchecking never touches the siblings, so Toggle
 * on a checked box can leave the whole group unchecked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomToggle : MonoBehaviour
{
    public Image checkMark;

    public bool isChecked;

    //Sibbling toggles
    public CustomToggle[] sibbling;

    public void Check()
    {
        isChecked = true;
        checkMark.enabled = true;

        UncheckSibblings();
    }

    public void Uncheck()
    {
        isChecked = false;
        checkMark.enabled = false;
    }

    public void Toggle()
    {
        if (isChecked)
        {
            Uncheck();
        }
        else
        {
            Check();
        }
    }

    public void UncheckSibblings()
    {
        foreach (CustomToggle sibb in sibbling)
        {
            sibb.Uncheck();
        }
    }
}
