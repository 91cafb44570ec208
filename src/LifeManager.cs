using UnityEngine;
using System;
using Soomla.Store;

/// <summary>
/// Lives are a store currency, full on the first run. Below maxLives one life comes back every
/// regenSeconds of game time.
/// </summary>
public class LifeManager : Singleton<LifeManager> {
	public int maxLives = 5;
	public float regenSeconds = 600;
	public GameObject outOfLivesDialog;
	float nextLifeTime;

	protected override void Awake() {
		base.Awake();
		if (PlayerPrefs.GetInt("lives_given", 0) == 0) {
			PlayerPrefs.SetInt("lives_given", 1);
			StoreInventory.GiveItem(SoomlaAssets.CURRENCY_LIFE_ITEM_ID, maxLives);
		}
	}

	public int CurrentLives() {
		return StoreInventory.GetItemBalance(SoomlaAssets.CURRENCY_LIFE_ITEM_ID);
	}

	public TimeSpan RegenTimeRemaining() {
		return TimeSpan.FromSeconds(Math.Max(0, nextLifeTime - Time.time));
	}

	public void LoseLife() {
		// The regen clock starts when the lives drop below the maximum.
		if (CurrentLives() >= maxLives) {
			nextLifeTime = Time.time + regenSeconds;
		}
		StoreInventory.TakeItem(SoomlaAssets.CURRENCY_LIFE_ITEM_ID, 1);
		Singleton<TopBar>.Instance.OnLivesChanged(CurrentLives());
	}

	void Update() {
		if (CurrentLives() < maxLives && Time.time >= nextLifeTime) {
			StoreInventory.GiveItem(SoomlaAssets.CURRENCY_LIFE_ITEM_ID, 1);
			nextLifeTime = Time.time + regenSeconds;
			Singleton<TopBar>.Instance.OnLivesChanged(CurrentLives());
		}
	}

	public void ShowOutOfLives() {
		outOfLivesDialog.SetActive(true);
	}
}
