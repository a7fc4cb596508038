/*
 * Shows and hides a panel through its Animator's Show and Hide triggers. It switches every child
 * Button's interactable flag along with it, so a hiding panel takes no clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelController : MonoBehaviour
{
	public string panelName;

	Animator anim;
	Button[] buttons;
	
	public void Awake()
	{
		anim = GetComponent<Animator>();
		// Buttons are gathered once in Awake.
		buttons = GetComponentsInChildren<Button>();
	}

	public void Show()
	{
		ActivateButtons();
		anim.SetTrigger("Show");
	}

	public void Hide()
	{
		DeactivateButtons();
		anim.SetTrigger("Hide");
	}

	public void ActivateButtons()
    {
        foreach (Button button in buttons)
        {
            button.interactable = true;
        }
    }
	
	public void DeactivateButtons()
	{
		foreach (Button button in buttons)
        {
            button.interactable = false;
        }
	}
	
}
