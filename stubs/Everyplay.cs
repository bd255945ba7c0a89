// Stand-in for the Everyplay screen-recording plug-in (a global static class): always ready; it
// keeps the plain state (recording, paused, a last recording to play) and logs each step.
public static class Everyplay
{
	static bool recording, paused, hasLastRecording;

	public static bool IsReadyForRecording () {
		return true;
	}

	/// <summary>True from StartRecording to StopRecording, paused or not.</summary>
	public static bool IsRecording () {
		return recording;
	}

	public static void StartRecording () {
		recording = true;
		paused = false;
		UnityEngine.Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording () {
		if (!recording) {
			UnityEngine.Debug.Log("Everyplay: not recording, nothing to stop");
			return;
		}
		recording = false;
		paused = false;
		hasLastRecording = true;
		UnityEngine.Debug.Log("Everyplay: recording stopped and kept");
	}

	public static void PauseRecording () {
		if (!recording) {
			UnityEngine.Debug.Log("Everyplay: not recording, nothing to pause");
			return;
		}
		paused = true;
		UnityEngine.Debug.Log("Everyplay: recording paused");
	}

	public static void ResumeRecording () {
		if (!paused) {
			UnityEngine.Debug.Log("Everyplay: not paused, nothing to resume");
			return;
		}
		paused = false;
		UnityEngine.Debug.Log("Everyplay: recording resumed");
	}

	public static void PlayLastRecording () {
		UnityEngine.Debug.Log(hasLastRecording ? "Everyplay: playing the last recording" : "Everyplay: no recording to play");
	}

	internal static void Reset () {
		recording = paused = hasLastRecording = false;
	}
}
