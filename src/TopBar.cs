/*
 * Keeps the top bar's coin, life and star counters in step with the coin, life and level managers.
 * Each frame, while lives are below the maximum, it also shows the countdown to the next life.
 * Start fills in all three displays, and the On...Changed methods refresh them from the values
 * they are given.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using uTools;

public class TopBar : Singleton<TopBar>
{
	public UnityEngine.UI.Text coinText;
	public UnityEngine.UI.Text livesText;
	public UnityEngine.UI.Text starsText;
	public GameObject buyLivesButton;
	public UnityEngine.UI.Text lifeRegenTimeText;
	public bool delayStarDisplay = false;

	public UnityEngine.UI.Text addCoinText;
	public uTweenAlpha addCoinTweenAlpha;
	public uTweenScale addCoinTweenScale;

	// Use this for initialization
	void Start ()
	{
		// An amount of 0 shows the balance without the floating +N animation.
		OnCoinsChanged(CoinManager.Instance.CurrentCoins(), 0);
		OnLivesChanged(LifeManager.Instance.CurrentLives());
		OnStarsChanged ();
	}

	public void OnStarsChanged() {
		if (delayStarDisplay) {
			return;
		}

		// The star total is the sum, over all inner worlds, of the record at the star score index.
		// It uses thousands separators.
		starsText.text = Soomla.Levelup.SoomlaLevelUp.InitialWorld.SumAllInnerWorldsRecords (WorldManager.StarScoreIndex).ToString ("N0");
	}

	internal void OnCoinsChanged (int balance, int amount)
	{
		coinText.text = balance.ToString ("N0");
		// Only a positive gain shows +N. Alpha is reset to 1 and both tweens are rewound, so a
		// repeated gain restarts the animation.
		if (amount > 0) {
			addCoinText.gameObject.SetActive (true);
			addCoinText.text = "+" + amount;
			addCoinText.color = new Color (addCoinText.color.r, addCoinText.color.g, addCoinText.color.b, 1);
			addCoinTweenAlpha.Rewind ();
			addCoinTweenAlpha.Play (PlayDirection.Forward);
			addCoinTweenScale.Rewind ();
			addCoinTweenScale.Play (PlayDirection.Forward);
		}
	}
	
	public void OnLivesChanged (int balance)
	{
		livesText.text = balance.ToString ("N0");
		if (balance < LifeManager.Instance.maxLives) {
			buyLivesButton.SetActive (true);
		} else {
			buyLivesButton.SetActive (false);
		}
	}

	void Update ()
	{
		if (LifeManager.Instance.CurrentLives () < LifeManager.Instance.maxLives) {
			TimeSpan ts = LifeManager.Instance.RegenTimeRemaining ();
			// Only the minute and second parts are shown, so a wait of 1h05m03s reads 05:03.
			lifeRegenTimeText.text = string.Format ("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
		}
	}

	public void BuyLivesClicked ()
	{
		LifeManager.Instance.ShowOutOfLives ();
	}
}
