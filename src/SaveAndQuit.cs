/*
 * Saves the game and returns to the main menu; if either step throws, the exception message is
 * shown in t instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class SaveAndQuit : MonoBehaviour
{
    public Text t;
	
	public void SaveAndBackToMainMenu()
    {
        try
        {
            Main.data.SaveGame();
            SceneManager.LoadScene("MainMenu");
        }
        catch (Exception e)
        {
            t.text = e.Message;
        }
        
    }
}
