/*
 * Checks each power word category by spelling it against a goblin raised to 20000 health, so that
 * no single word kills it. Each test then reads the mob's and the player's health, status flags,
 * coins, effects and saved counters.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PowerWordTests {
	/// <summary>Plays forest_1 against a goblin made strong enough to outlast any word.</summary>
	static void PlayStrong(string words) {
		Game.Boot();
		GameScenes.mobs["Goblin"].health = 20000;
		Game.Start(GameScenes.levels[0], words, "Goblin");
	}

	[Fact]
	public void WordStartingWithAPowerWordHitsWithItsCategoryBonus() {
		PlayStrong("fired");
		Game.Spell("fired");
		// fired starts with fire, so fire becomes the word's power word.
		Assert.Equal("fire", Game.Level.SpelledWord.specialWord.word);
		Game.Turn();
		// (400 + 100 + 100 + 100 + 200) * 5 letters, times the Damage category's 1.5.
		Assert.Equal(20000 - 6750, Game.Mob.Health);
		Assert.Equal("fire!", GameGui.Instance.specialWordFlyingText.text.text);
		// Each use of a power word is counted under its own key.
		Assert.Equal(1, PlayerPrefs.GetInt("WordTimesUsed_fire"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_ACHIEVEMENT_ID_POWER_WORDS_50"));
	}

	[Fact]
	public void HealRestoresTheTenthOfTheWordAndCuresPoisonOnThePlayer() {
		PlayStrong("heal");
		Game.Player.Health = 5000;
		Game.Player.AddPoison(300);
		Game.Spell("heal");
		Assert.True(Engine.RunUntil(() => Game.Player.Health > 5000, 5));
		// Heal restores a tenth of the 2800 the word scores, which is 280, and it also clears the
		// poison.
		Assert.Equal(5000 + 280, Game.Player.Health);
		Assert.Equal(0, Game.Player.poisonDamage);
		Assert.False(GameGui.Instance.poisonIndicator.activeSelf);
		Vector3 player = Game.Player.transform.position;
		// The heal effect is taken from the Effects pool and placed at the player, 0.2 units above
		// his position.
		Assert.Contains(PoolManager.Pools["Effects"].transform.Cast<Transform>(),
			t => t.gameObject.activeSelf && Math.Abs(t.position.x - player.x) < 0.01f && Math.Abs(t.position.y - player.y - 0.2f) < 0.01f);
		Game.Turn();
		Assert.Equal(20000 - 2800, Game.Mob.Health);
	}

	[Fact]
	public void CoinWordGivesCoinsAndAttacks() {
		PlayStrong("coin");
		Game.Spell("coin");
		Game.Turn();
		// coin gives three coins and still hits for 2400.
		Assert.Equal(3, CoinManager.Instance.CurrentCoins());
		Assert.Equal(20000 - 2400, Game.Mob.Health);
	}

	[Fact]
	public void ShieldAbsorbsTheNextMobAttack() {
		PlayStrong("shield");
		Assert.False(SpecialWordManager.Instance.GetSpecialWordDefinition("shield", false).IsUnlocked());
		// shield starts locked with an unlock cost of 3, and spelling it unlocks it.
		Assert.Equal(3, SpecialWordManager.Instance.CostToUnlockWord(SpecialWordManager.Instance.GetSpecialWordDefinition("shield", false)));
		Game.Spell("shield");
		Assert.True(SpecialWordManager.Instance.GetSpecialWordDefinition("shield", false).IsUnlocked());
		Assert.True(Engine.RunUntil(() => Game.Player.IsShielded(), 5));
		Game.Turn();
		// The shield takes the whole of the mob's answer and is used up by it.
		Assert.Equal(10000, Game.Player.Health);
		Assert.False(Game.Player.IsShielded());
	}

	[Fact]
	public void IceFreezesTheMobSoItSkipsItsAttack() {
		PlayStrong("ice cat");
		Game.Spell("ice");
		Game.Turn();
		Assert.True(Game.Mob.isFrozen);
		// While frozen, the mob skips its attack, and the next word thaws it within five seconds.
		Assert.Equal(10000, Game.Player.Health);
		Game.Spell("cat");
		Assert.True(Engine.RunUntil(() => !Game.Mob.isFrozen, 5));
	}

	[Fact]
	public void PoisonWordPoisonsTheMobAfterItsAttack() {
		PlayStrong("venom");
		Game.Spell("venom");
		Game.Turn();
		// venom scores 5000; a third of it ticks on the mob after its attack.
		Assert.Equal(1666, Game.Mob.poisonDamage);
		Assert.Equal(20000 - 5000 - 1666, Game.Mob.Health);
	}

	[Fact]
	public void MiscWordAttacksOnceItsAnimationReturnsToIdle() {
		PlayStrong("roar");
		Game.Spell("roar");
		Game.Turn();
		// roar still deals a plain hit of 2400 once its turn completes.
		Assert.Equal(20000 - 2400, Game.Mob.Health);
	}

	[Fact]
	public void LightningWordCastsASkillAttack() {
		PlayStrong("zap");
		Game.Spell("zap");
		Game.Turn();
		// zap's skill attack takes 7350.
		Assert.Equal(20000 - 7350, Game.Mob.Health);
	}
}
