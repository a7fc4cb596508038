/*
 * Shows or hides the short how-to-play panel on alternate calls, tracking visibility in isShown.
 */
using UnityEngine;

public class HowToPlayPanelToggler : MonoBehaviour {

	bool isShown;

	public void Toggle () {
	    if(isShown)
        {
            Main.ui.HidePanel("HowToPlayInShort");
            isShown = false;
        }
        else
        {
            Main.ui.ShowPanel("HowToPlayInShort");
            isShown = true;
        }
	}
}
