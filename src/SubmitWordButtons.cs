/*
 * Shows and hides the submit and cancel buttons with a position tween. A submit tap that the level
 * manager cannot accept yet is queued rather than dropped, and Update sends it as soon as
 * submitting becomes possible.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class SubmitWordButtons : MonoBehaviour {
	public uTweenPosition tweenIn;
	public Button submitButton;
	public Button cancelButton;
	CanvasGroup canvasGroup;
	public bool shown = false;
	bool pendingSubmit = false;

	void Awake () {
		canvasGroup = GetComponent<CanvasGroup>();
	}
	
	public void Show(){
		submitButton.image.color = Color.white;
		tweenIn.Rewind ();
		tweenIn.Play (PlayDirection.Forward);
		canvasGroup.interactable = true;
		shown = true;
	}
	
	public void Hide(){
		tweenIn.Play (PlayDirection.Reverse);
		canvasGroup.interactable = false;
		pendingSubmit = false;
		shown = false;
	}
	
	public void SubmitClicked () {
		// A second tap while a submit is queued cancels it. The grey tint marks the queued state,
		// and white restores the normal state.
		if (pendingSubmit) {
			pendingSubmit = false;
			submitButton.image.color = Color.white;
			return;
		}
		if (LevelManager.Instance.CanSubmitWord ()) {
			
			LevelManager.Instance.SubmitWord ();
		} else {
			pendingSubmit = true;
			submitButton.image.color = new Color(0.6f, 0.6f, 0.6f);
		}
		
	}

	void Update () {
		if (pendingSubmit && LevelManager.Instance.CanSubmitWord ()) {
			LevelManager.Instance.SubmitWord();
			pendingSubmit = false;
		}
	}
}
