/*
 * Pits the player against mobs with special behaviour, each named in Play. It checks how their
 * attacks, absorbed words, poison, bombs, frozen tiles and chest coins show on the player, the
 * board and the counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MobAITests {
	[Fact]
	public void AutoAttackerHitsWhileThePlayerWaits() {
		Game.Play("cat", "Wolf");
		// The wolf does nothing for five seconds, and its strike must then come within three more
		// seconds while no word is submitted.
		Engine.Run(5);
		Assert.Equal(10000, Game.Player.Health);
		Assert.True(Engine.RunUntil(() => Game.Player.Health < 10000, 3));
		Game.Turn();
		Assert.Equal(LevelManager.State.WaitingForWord, Game.Level.CurrentState());
	}

	[Fact]
	public void ShortWordIsAbsorbedAndTheMissHelpShowsOnce() {
		Game.Play("cat cats", "Slime");
		Game.Spell("cat");
		// The miss help is flagged when the slime absorbs the word, and its seen flag is saved to
		// PlayerPrefs.
		Assert.True(Engine.RunUntil(() => Game.Level.showMissHelp, 5));
		Game.Turn();
		Assert.Equal(4000, Game.Mob.Health);
		Assert.True(GameGui.Instance.missHelpPanel.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("help_miss_shown"));
		// The panel is closed by hand here, so it must stay closed after the next word because the
		// saved flag keeps it from showing again.
		GameGui.Instance.missHelpPanel.SetActive(false);
		Game.Spell("cats");
		Game.Turn();
		Assert.False(GameGui.Instance.missHelpPanel.activeSelf);
	}

	[Fact]
	public void WordWithoutTheRequiredLetterIsAbsorbed() {
		Game.Play("cat tea", "Golem");
		Game.Spell("cat");
		Game.Turn();
		// The golem absorbs cat, while tea gets through for 900.
		Assert.Equal(5000, Game.Mob.Health);
		Game.Spell("tea");
		Game.Turn();
		Assert.Equal(5000 - 900, Game.Mob.Health);
	}

	[Fact]
	public void PoisonFromTheMobTicksAfterEachPlayerAttack() {
		Game.Play("at at", "Spider");
		Game.Spell("at");
		Game.Turn();
		Assert.Equal(300, Game.Player.poisonDamage);
		Assert.True(GameGui.Instance.poisonIndicator.activeSelf);
		int health = Game.Player.Health;
		Game.Spell("at");
		Assert.True(Engine.RunUntil(() => Game.Level.CurrentState() == LevelManager.State.MobAttack, 10));
		// Poison takes exactly 300 when the player attacks, before the mob's attack state begins.
		Assert.Equal(health - 300, Game.Player.Health);
	}

	[Fact]
	public void BombsCountDownAndExplodeOnThePlayer() {
		Game.Play("at at at at at at", "Bomber");
		Game.Spell("at");
		// Game.Select picks bomb-free tiles first, so these at words leave the bombs on the board
		// to count down.
		Game.Turn();
		Tile[] bombs = Game.Board.Tiles().Where(t => t.HasBomb()).ToArray();
		Assert.Equal(2, bombs.Length);
		Assert.All(bombs, b => Assert.InRange(b.tileBomb.turnsRemaining, 1, 2));
		Assert.Equal(10000, Game.Player.Health);
		for (int i = 0; i < 2 && Game.Player.Health == 10000; i++) {
			Game.Spell("at");
			Game.Turn();
		}
		// Each exploding bomb hits for 1500, so the player's loss must be a whole multiple of it.
		Assert.Equal(0, (10000 - Game.Player.Health) % 1500);
		Assert.True(Game.Player.Health < 10000);

		Tile bomb = Game.Board.Tiles().First(t => t.HasBomb());
		// The bomb tile is given the board's first letter and used in the next word, and spending
		// it in a submitted word removes its bomb.
		bomb.SetLetter(Game.Board.letters[0]);
		bomb.OnClick();
		Game.Select("t");
		Game.Board.submitWordButtons.SubmitClicked();
		Assert.False(bomb.HasBomb());
	}

	[Fact]
	public void FrozenTilesCannotBeSelectedUntilTheNextWord() {
		Game.Play("at at at at at at at at", "Yeti");
		Game.Spell("at");
		Game.Turn();
		Tile[] frozen = Game.Board.Tiles().Where(t => t.IsFrozen()).ToArray();
		Assert.Equal(3, frozen.Length);
		// A frozen tile ignores clicks, and Game.Select skips frozen tiles in the same way.
		frozen[0].OnClick();
		Assert.False(frozen[0].IsSelected());
		Game.Spell("at");
		Assert.DoesNotContain(frozen, t => t.IsFrozen());
	}

	[Fact]
	public void OpenedChestGivesCoins() {
		Game.Play("at", "Chest", "Rat");
		Game.Spell("at");
		Game.Turn();
		// The chest drops two coins, and the rat then takes its place.
		Assert.Equal(2, CoinManager.Instance.CurrentCoins());
		Assert.Equal("Rat", Game.Mob.GetName());
	}
}
