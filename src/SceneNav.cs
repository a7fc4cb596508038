/*
 * Escape quits from the main menu and asks for confirmation in the game scene. LoadScene flashes
 * the screen and waits 0.2 s before switching.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneNav : MonoBehaviour {

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			string activeSceneName = SceneManager.GetActiveScene().name;
			// Escape does nothing in any other scene.
			switch (activeSceneName)
			{
				case "MainMenu":
					Application.Quit();
					break;
				case "NewGame":
					Main.ui.ShowPanel("QuitConfirm");
				break;
			}
		}
	}
	
	public void LoadScene(string name)
	{
		StartCoroutine(LoadSceneFlash(name));
	}

	public IEnumerator LoadSceneFlash(string name)
	{
		Main.ui.Flash();
		yield return new WaitForSeconds(0.2f);
		SceneManager.LoadScene(name);
	}
}
