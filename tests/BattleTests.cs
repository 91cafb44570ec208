/*
 * Drives whole battles through the Game helper and checks the outcome on health, scene objects, UI
 * text and PlayerPrefs. Each test boots the game afresh, lays chosen words first on the board and
 * names the mobs. It then spells words and runs the engine until the player's turn or the level's
 * end comes back. Damage checks follow the letter scores given in the spelled-word test, and later
 * tests reuse its numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Levelup;
using UnityEngine;
using Xunit;

public class BattleTests {
	[Fact]
	public void PlayerRunsToTheFirstMobAndStopsForHisTurn() {
		// Only the first mob is active when the run starts; the second stays hidden until the
		// first one dies.
		Game.Play("cat", "Goblin", "Rat");
		Mob first = DungeonManager.Instance.Mobs[0];
		Assert.Equal(first, Game.Mob);
		Assert.False(DungeonManager.Instance.Mobs[1].gameObject.activeSelf);
		float x = Game.Player.transform.position.x;
		// The player stops between 3.5 and 4 units short of the mob, both bounds inclusive.
		Assert.InRange(first.transform.position.x - x, 3.5f, 4);
		// A further second of engine time must not move him, since he now waits for a word.
		Engine.Run(1);
		Assert.Equal(x, Game.Player.transform.position.x);
		Assert.Equal("Goblin", GameGui.Instance.mobNameText.text);
	}

	[Fact]
	public void SpelledWordHitsTheMobByItsScoreAndTheMobAnswers() {
		Game.Play("cat chats", "Goblin");
		Game.Select("cat");
		Assert.True(Game.Board.submitWordButtons.shown);
		Game.Board.submitWordButtons.SubmitClicked();
		Game.Turn();
		// (300 + 100 + 100) * 3 letters; the goblin's 900 damage is rolled from 90% to 105%, times 1.4.
		Assert.Equal(4000 - 1500, Game.Mob.Health);
		// The health bounds are inclusive, so the goblin's hit may take 1134 to 1322, leaving the
		// player 8678 to 8866.
		Assert.InRange(Game.Player.Health, 10000 - 1322, 10000 - 1134);
		// A three-letter word leaves this achievement counter at zero, while the five-letter chats
		// in the next step sets the third counter but not the fourth.
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_YOUR_ACHIEVEMENT_ID_1"));

		Game.Spell("chats");
		Game.Turn();
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_YOUR_ACHIEVEMENT_ID_3"));
		Assert.Equal(0, PlayerPrefs.GetInt("achievement_YOUR_ACHIEVEMENT_ID_4"));
	}

	[Fact]
	public void WordNotInTheDictionaryCannotBeSubmitted() {
		Game.Play("cat", "Goblin");
		// "ca" is not in the Game word list, so the submit buttons stay hidden and the level
		// refuses the word.
		Game.Select("ca");
		Assert.False(Game.Board.submitWordButtons.shown);
		Assert.False(Game.Level.CanSubmitWord());
		// Clicking a tile that is already selected drops the selection to one tile.
		Game.Board.Tiles().First(t => t.IsSelected()).OnClick();
		Assert.Single(Game.Board.SelectedTiles());
		// Three seconds with nothing submitted leave the mob untouched.
		Engine.Run(3);
		Assert.Equal(4000, Game.Mob.Health);
	}

	[Fact]
	public void SubmitClickedWhileTheMobActsWaitsForThePlayersTurn() {
		Game.Play("cat at", "Goblin");
		Game.Spell("cat");
		// The second word is submitted while the mob acts, so it must not hit at once but land
		// when the turn returns, with at scoring (100 + 100) * 2 = 400.
		Assert.True(Engine.RunUntil(() => Game.Level.CurrentState() == LevelManager.State.MobAttack, 10));
		Game.Spell("at");
		Assert.Equal(2500, Game.Mob.Health);
		Assert.True(Engine.RunUntil(() => Game.Mob.Health < 2500, 10));
		Assert.Equal(2500 - 400, Game.Mob.Health);
	}

	[Fact]
	public void StateDelegatesRunInOrderWithTheEndingOneLast() {
		Game.Play("cat", "Goblin");
		List<string> calls = new List<string>();
		// The last argument marks the ending delegate, which runs after all the others even though
		// it is registered first.
		Game.Level.AddStateDelegate(LevelManager.State.Running, () => { calls.Add("end"); return true; }, true);
		// A delegate that returns false halts the chain until InvokeNextStateChangeDelegate is
		// called.
		Game.Level.AddStateDelegate(LevelManager.State.Running, () => { calls.Add("wait"); return false; }, false);
		Game.Level.AddStateDelegate(LevelManager.State.Running, () => { calls.Add("next"); return true; }, false);
		Game.Level.SetState(LevelManager.State.Running);
		Assert.Equal(new[] { "wait" }, calls);
		Game.Level.InvokeNextStateChangeDelegate();
		Assert.Equal(new[] { "wait", "next", "end" }, calls);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(0.5f, 2)]
	[InlineData(0.4f, 3)]
	public void WonLevelKeepsScoreAndStarsAndOpensTheNextLevel(float difficulty, int stars) {
		Game.Boot();
		GameScenes.levels[0].diffucultyMultiplier = difficulty;
		Game.Start(GameScenes.levels[0], "chats", "Rat");
		Game.Spell("chats");
		Game.Turn();
		// The result panel must appear within five seconds after the rat dies.
		Assert.True(Engine.RunUntil(() => GameGui.Instance.resultPanel.activeSelf, 5));

		Level level = WorldManager.Instance.currentLevel;
		Assert.Equal(stars, level.StarCount());
		Assert.Equal(5000, level.LevelScore());
		Assert.True(GameScenes.levels[1].CanStart());
		Assert.Equal(1, WorldManager.Instance.HighestLevelCompleted());
		Assert.Equal(stars, GameGui.Instance.victoryStars.Count(s => s.tweenIn.gameObject.activeSelf));
		Assert.Equal(stars.ToString(), TopBar.Instance.starsText.text);
		// A won level costs no life.
		Assert.Equal(5, LifeManager.Instance.CurrentLives());
	}

	[Fact]
	public void LostLevelCostsALifeAndStaysClosedBehind() {
		Game.Play("at", "Goblin");
		// With 100 health left, the goblin's answering hit is sure to kill the player.
		Game.Player.Health = 100;
		Game.Spell("at");
		Game.Turn();
		Assert.False(Game.Level.IsGameActive());
		Assert.True(Game.Player.IsDead());
		Assert.StartsWith("Defeated", GameGui.Instance.resultText.text);
		Assert.Equal(4, LifeManager.Instance.CurrentLives());
		Assert.False(WorldManager.Instance.currentLevel.IsCompleted());
		Assert.False(GameScenes.levels[1].CanStart());
		// Twelve seconds fall far short of the ten-minute regen timer checked in EconomyTests, so
		// the lost life stays lost.
		Engine.Run(12);
		Assert.Equal(4, LifeManager.Instance.CurrentLives());
	}

	[Fact]
	public void KilledMobLetsThePlayerRunToTheNext() {
		Game.Play("chats", "Rat", "Goblin");
		Game.Spell("chats");
		Game.Turn();
		// The kill is counted, the second mob becomes current and the level goes on.
		Assert.Equal(1, BattleController.Instance.mobsKilled);
		Assert.Equal(DungeonManager.Instance.Mobs[1], Game.Mob);
		Assert.True(Game.Level.IsGameActive());
	}

	[Fact]
	public void CompletedMissionMakesTheNextWeaponCurrent() {
		Game.Boot();
		WeaponManager weapons = WeaponManager.Instance;
		// The first weapon's mission is replaced by a single objective: spell cat twice.
		weapons.weapons[0].mission = new List<ObjectiveManager.LevelObjective> {
			new ObjectiveManager.LevelObjective { objectiveType = ObjectiveData.ObjectiveType.SpellWord, strVal = "cat", quantityNeeded = 2 } };
		// The golem absorbs cat, so the level cannot end before the second cat.
		Game.Start(GameScenes.levels[0], "cat cat", "Golem");
		Game.Spell("cat");
		Game.Turn();
		Assert.Equal("Spell cat 2 times 1/2", GameGui.Instance.objectiveText.text);
		Assert.Equal("Stick", weapons.CurrentWeapon().name);
		// The mission completes on submission, before any turn is run, and the next weapon takes
		// over at once with its own mission.
		Game.Spell("cat");
		Assert.Equal("Sword", weapons.CurrentWeapon().name);
		Assert.Equal(weapons.weapons[1].mission, weapons.MissionObjectives());
	}

	[Fact]
	public void CurrentWeaponIsEquippedAndAddsItsBonus() {
		Game.Boot();
		// Setting the saved weapon index before the level loads makes the third weapon, the axe,
		// current.
		PlayerPrefs.SetInt("CurrentWeapon", 2);
		Game.Start(GameScenes.levels[0], "cat", "Goblin");
		Assert.Equal("Axe model(Clone)", Game.Player.weaponMount.Cast<Transform>().Single().name);
		// This weapon has no mission.
		Assert.Null(WeaponManager.Instance.MissionObjectives());
		Game.Spell("cat");
		Game.Turn();
		// The axe adds half again: 1500 * 3 / 2 = 2250, so the goblin keeps 1750.
		Assert.Equal(4000 - 1500 * 3 / 2, Game.Mob.Health);
	}
}
