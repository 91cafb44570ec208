/*
 * Checks the top bar's coin, life and star readouts and the timed return of a lost life.
 */
using UnityEngine;
using Xunit;

public class EconomyTests {
	[Fact]
	public void TopBarShowsCoinsLivesAndTheCoinsJustAdded() {
		Game.Boot();
		// One engine step lets the top bar show its first values.
		Engine.Step();
		TopBar bar = TopBar.Instance;
		Assert.Equal("0", bar.coinText.text);
		Assert.Equal("5", bar.livesText.text);
		Assert.Equal("0", bar.starsText.text);
		Assert.False(bar.buyLivesButton.activeSelf);
		CoinManager.Instance.AddCoins(12);
		Assert.Equal("12", bar.coinText.text);
		Assert.Equal("+12", bar.addCoinText.text);
		Assert.True(bar.addCoinText.gameObject.activeSelf);
	}

	[Fact]
	public void LostLifeComesBackAfterTheRegenTime() {
		Game.Boot();
		LifeManager lives = LifeManager.Instance;
		lives.LoseLife();
		Assert.Equal(4, lives.CurrentLives());
		Assert.True(TopBar.Instance.buyLivesButton.activeSelf);
		// A minute after the loss the countdown reads 08:59, so the regen takes ten minutes; 540
		// more seconds bring the fifth life back.
		Engine.Run(60.5f);
		Assert.Equal("08:59", TopBar.Instance.lifeRegenTimeText.text);
		Engine.Run(540);
		Assert.Equal(5, lives.CurrentLives());
		Assert.Equal("5", TopBar.Instance.livesText.text);
		TopBar.Instance.BuyLivesClicked();
		Assert.True(lives.outOfLivesDialog.activeSelf);
	}
}
