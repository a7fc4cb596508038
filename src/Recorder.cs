using UnityEngine;

public class Recorder : MonoBehaviour {

	public void OnReadyForRecording (bool enabled)
	{
	}

	void Start () 
	{
	}

	void OnUploadComplete(int videoId)
	{
	}
		
	public void StartRecord ()
	{
	}

	public void StopRecord ()
	{
	}

	public void Preview ()
	{

	}
	
	public void Share ()
	{
	
	}
}
