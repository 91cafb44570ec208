/*
 * Runs a tile's countdown. Activate resets the tile, shows it, scales it in and sets the count.
 * OnScaledInComplete then fades the number in, and each ReduceTurnsRemaining lowers it. Flashing
 * starts once one turn remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileBomb : MonoBehaviour {

	public Text countdownText;

	public uTools.uTweenScale tweenScale;
	public uTools.uTweenAlpha countdownTweenAlpha;
	public uTools.uTweenColor flashTween;

	public int turnsRemaining;
	private bool isFresh;

	public int damage;

	private Color originalColor;

	void Awake() {
		// Kept so that each Activate can reset the image colour to its starting value.
		originalColor = GetComponent<Image>().color;
	}
	
	public void Activate(int turns) {
		turnsRemaining = turns;
		isFresh = true;

		flashTween.enabled = false;
		gameObject.SetActive(true);
		tweenScale.Rewind();
		tweenScale.Play(uTools.PlayDirection.Forward);
		countdownText.text = turns.ToString();
		// Alpha 0 hides the number until OnScaledInComplete fades it in.
		countdownText.color = new Color(countdownText.color.r, countdownText.color.g, countdownText.color.b, 0);
		GetComponent<Image>().color = originalColor;
		if (turnsRemaining == 1)
			flashTween.enabled = true;
	}

	public void OnScaledInComplete() {
		countdownTweenAlpha.Rewind();
		countdownTweenAlpha.Play(uTools.PlayDirection.Forward);
	}

	public void ReduceTurnsRemaining() {
		if (isFresh)
			isFresh = false;
		
		// For example, going from 2 to 1 starts the flash; further calls go to 0 and below.
		turnsRemaining--;
		countdownText.text = turnsRemaining.ToString();
		if (turnsRemaining == 1)
			flashTween.enabled = true;
	}

	public void Deactivate() {
		turnsRemaining = 0;
		gameObject.SetActive(false);
	}
}
