// Stand-in for the screen-recording service (not the service itself): it keeps no pictures, only
// the length of the last recording in seconds of game time, and a shared recording "uploads" at once.
using System;
using UnityEngine;

public static class ScreenRecorder
{
    static bool recording, hasRecording;
    static float startedAt, length;
    static int videoId;

    // The service is set up at once, so a new listener hears straight away that it can record.
    public static event Action<bool> ReadyForRecording
    {
        add { value(true); }
        remove { }
    }

    public static event Action<int> UploadDidComplete;

    public static void StartRecording()
    {
        recording = true;
        startedAt = Time.time;
    }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = false;
        hasRecording = true;
        length = Time.time - startedAt;
    }

    public static void PlayLastRecording()
    {
        if (hasRecording) Debug.Log("[replay] playing the last recording: " + length.ToString("0.0") + " s");
    }

    public static void Share()
    {
        if (hasRecording && UploadDidComplete != null) UploadDidComplete(++videoId);
    }
}
