/*
 * Picks a Unity quality level from system RAM once, setting a PlayerPrefs flag so later starts
 * skip the choice.
 */
using UnityEngine;

public class QualityChooser : MonoBehaviour {

	public RenderTexture gameRenderTexture;

	void Start () {
		if (PlayerPrefs.GetInt ("qualitychosen3", 0) == 0)
			ChooseQuality ();
	}

	void ChooseQuality () { 
		PlayerPrefs.SetInt ("qualitychosen3", 1);
		int memory = SystemInfo.systemMemorySize;
		// Thresholds are in megabytes; for example, 1600 MB lands in the 1500 band and gets level
		// 3.
		if (memory >= 2200)
			QualitySettings.SetQualityLevel (4, true);
		else if (memory >= 1500)
			QualitySettings.SetQualityLevel (3, true);
		else if (memory >= 700)
			QualitySettings.SetQualityLevel (2, true);
		else if (memory >= 400)
			QualitySettings.SetQualityLevel (1, true);
		else
			QualitySettings.SetQualityLevel (0, true);
		Debug.Log ("Set qualuty to " + QualitySettings.GetQualityLevel () +
		          " ram = " + memory);
	}
}
