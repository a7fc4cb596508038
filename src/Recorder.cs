using UnityEngine;

/// <summary>
/// Replays through the screen-recording service: REC starts and stops a recording, Preview plays
/// it back and Share shares it. A finished share earns one star, at most once a day.
/// </summary>
public class Recorder : MonoBehaviour {

	bool readyForRecording;

	public void OnReadyForRecording (bool enabled)
	{
		readyForRecording = enabled;
	}

	void Start () 
	{
		ScreenRecorder.ReadyForRecording += OnReadyForRecording;
		ScreenRecorder.UploadDidComplete += OnUploadComplete;
	}

	// The service outlives the scene, so a Recorder of an unloaded scene must stop listening.
	void OnDestroy ()
	{
		ScreenRecorder.ReadyForRecording -= OnReadyForRecording;
		ScreenRecorder.UploadDidComplete -= OnUploadComplete;
	}

	void OnUploadComplete(int videoId)
	{
		Main.ui.ShowMessage(Localization.GetText("shareSuccess", Localization.currentLang));

		if ((System.DateTime.Now - Main.data.GetLastRewardedRecordShare()).TotalDays >= 1)
		{
			Main.star++;
			Main.data.SaveStar(Main.star);
			Main.ui.UpdateStar(Main.star);
			Main.data.SaveLastRewardedRecordShare();
			StartCoroutine(ShowEarnStar(2.5f));
		}
	}

	// Waits until the success message has gone.
	System.Collections.IEnumerator ShowEarnStar(float delay)
	{
		yield return new WaitForSeconds(delay);
		Main.ui.ShowMessage(Localization.GetText("earnStar", Localization.currentLang));
	}
		
	public void StartRecord ()
	{
		if (readyForRecording)
		{
			ScreenRecorder.StartRecording();
			Main.ui.ShowMessage(Localization.GetText("recordStart", Localization.currentLang), false);
		}
	}

	public void StopRecord ()
	{
		ScreenRecorder.StopRecording();
		Main.ui.ShowMessage(Localization.GetText("recordStop", Localization.currentLang));
	}

	public void Preview ()
	{
		ScreenRecorder.PlayLastRecording();
	}
	
	public void Share ()
	{
		ScreenRecorder.Share();
	}
}
