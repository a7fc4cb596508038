/*
 * Sets up the main menu when the scene starts. It applies saved settings, sends stored analytics
 * when on a local network, and picks the language. It then staggers the intro animations through
 * delayed coroutines. Play either asks whether to continue a saved game, or shows an interstitial
 * and starts a new one. Both start routes flash the screen, wait 0.2 s, set the static
 * Main.isLoadSavedGame flag and load the NewGame scene, whose Main.Start reads that flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	public Data data;
	public UiManager ui;
	public Ads ads;
	public Setting setting;
	public AudioSource bgm;
	public Animator titleAnim;
	public Button playButton;
	public ButtonGroup buttonGroup;
	public Text bestText;
	public Animator gameYouMayLikeAnim;
	public Gem[] gems;


	public void Start()
	{
		ApplySetting(data.LoadSetting());

		// Stored analytics are sent only when the device is reachable through a local area
		// network, not over a carrier connection.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			data.SendAnalyticsFromFile();
		}

		if (Application.systemLanguage == SystemLanguage.Vietnamese)
		{
			// Language index 1 is used for Vietnamese and 0 for every other system language.
			Localization.CurrentLang = 1;
		}
		else
		{
			Localization.CurrentLang = 0;
		}

		// All delays count from Start, so the title appears at 1 s, the play button and button
		// group at 1.5 s, and the best score at 1.75 s.
		StartCoroutine(TitleFloatIn(1f));
		StartCoroutine(EnablePlayButton(1.5f));
		// The best score only fades in when a best above zero has been saved.
		if (data.GetBest() > 0)
		{
			StartCoroutine(BestScoreFadeIn(1.75f));
		}
		StartCoroutine(ExpandButtonGroup(1.5f));
		StartCoroutine(ShowGameYouMayLike(1f));

		//Select all gems
		for (int i = 0; i < gems.Length; i++)
		{
			gems[i].Select();
		}
		ads.AdmobShowBanner();
	}


	public IEnumerator TitleFloatIn(float delay)
	{
		yield return new WaitForSeconds(delay);
		titleAnim.SetTrigger("FloatIn");
	}

	public IEnumerator EnablePlayButton(float delay)
	{
		yield return new WaitForSeconds(delay);
		playButton.gameObject.SetActive(true);
	}

	public IEnumerator BestScoreFadeIn(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (Application.systemLanguage == SystemLanguage.Vietnamese)
		{
			bestText.text = "Kỷ lục: " + data.GetBest();
		}
		else
		{
			bestText.text = "Record: " + data.GetBest();
		}

		// Alpha rises by 0.03 per frame, so full opacity takes 34 frames; clamping to 1 lets the
		// loop, which runs while alpha is below 1, end.
		float speed = 0.03f;
		float r = bestText.color.r;
		float g = bestText.color.g;
		float b = bestText.color.b;
		float a = 0;

		bestText.color = new Color (r, g, b, a);

		while (bestText.color.a < 1)
		{
			yield return null;
			a = a + speed;
			if (a > 1f) {
				a = 1f;
			}

			bestText.color = new Color (r, g, b, a);
		}
	}

	public IEnumerator ExpandButtonGroup(float delay)
	{
		yield return new WaitForSeconds(delay);
		buttonGroup.Expand(false);
	}

	/// <summary>
	/// Polls every delay seconds until the default ads are ready, then shows the panel and hides it
	/// 20 s later.
	/// </summary>
	public IEnumerator ShowGameYouMayLike(float delay)
	{
		//Wait until ready
		while (!ads.DefaultAdsReady())
		{
			yield return new WaitForSeconds(delay);
		}
		gameYouMayLikeAnim.SetTrigger("Show");
		yield return new WaitForSeconds(20f);
		gameYouMayLikeAnim.SetTrigger("Hide");
	}

	public void StartNewGame()
	{
		StartCoroutine(WaitStartNewGame());
	}

	public void LoadSavedGame()
	{
		StartCoroutine(WaitLoadSavedGame());
	}

	public IEnumerator WaitStartNewGame()
	{
		ui.Flash();
		yield return new WaitForSeconds(0.2f);
		// The static flag survives the scene load, and Main.Start uses it to choose between a
		// saved game and a fresh one.
		Main.isLoadSavedGame = false;
		SceneManager.LoadScene("NewGame");
	}

	public IEnumerator WaitLoadSavedGame()
	{
		ui.Flash();
		yield return new WaitForSeconds(0.2f);
		Main.isLoadSavedGame = true;
		SceneManager.LoadScene("NewGame");
	}

	public void ExecutePlayButton()
	{
		// With a saved game the confirm panel decides what happens; the interstitial is shown only
		// on the direct new-game path.
		if (data.ExistSavedGame())
		{
			ui.ShowPanel("ContinueConfirm");
		}
		else
		{
			ads.ShowInterstitial();
			StartNewGame();
		}
	}

	public void ApplySetting(Data.SettingData settingData)
	{
		if (settingData.playMusic)
		{
			bgm.Play();
		}

		// Any graphic level other than Good or Beautiful falls back to Fantastic.
		if (settingData.graphicLevel == Setting.GraphicLevel.Good)
		{
			setting.EnableGoodGraphicLevel();
		}
		else if (settingData.graphicLevel == Setting.GraphicLevel.Beautiful)
		{
			setting.EnableBeautifulGraphicLevel();
		}
		else
		{
			setting.EnableFantasticGraphicLevel();
		}
	}
}
