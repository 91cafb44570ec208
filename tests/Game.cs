using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game with the start's scenes and a small word list, and plays it as a player does.
/// </summary>
public static class Game {
	public const string Words = "at\ncat\ncats\nchats\ntea\nfire\nfired\nheal\ncoin\nshield\nice\nvenom\nroar\nzap\nstar";

	public static LevelManager Level { get { return LevelManager.Instance; } }
	public static Player Player { get { return LevelManager.Instance.player; } }
	public static Mob Mob { get { return BattleController.Instance.currentMob; } }
	public static BoardManager Board { get { return BoardManager.Instance; } }

	public static void Boot() {
		Engine.Reset();
		GameScenes.Boot(Words);
		Engine.RunUntil(() => TopBar.Instance, 5);
	}

	/// <summary>Boots and plays forest_1 with these mobs and these words laid first on the board.</summary>
	public static void Play(string words, params string[] mobs) {
		Boot();
		Start(GameScenes.levels[0], words, mobs);
	}

	/// <summary>Loads the level and runs to the first mob.</summary>
	public static void Start(LevelDefinition level, string words, params string[] mobs) {
		level.populatedWords = words.Split(' ');
		if (mobs.Length > 0) {
			level.mobs = mobs.Select(m => GameScenes.mobs[m]).ToArray();
		}
		WorldManager.Instance.SetLevel(level.level);
		WorldManager.Instance.LoadGame(true, false);
		Assert.True(Engine.RunUntil(() => Level && Level.CurrentState() == LevelManager.State.WaitingForWord, 30));
	}

	/// <summary>Clicks a free tile for each letter, bomb-free tiles first.</summary>
	public static void Select(string word) {
		foreach (char letter in word) {
			Board.Tiles().OrderBy(t => t.HasBomb()).First(t => !t.IsSelected() && !t.IsFrozen() && t.letterDefinition.letter == letter.ToString()).OnClick();
		}
	}

	public static void Spell(string word) {
		Select(word);
		Board.submitWordButtons.SubmitClicked();
	}

	/// <summary>Runs until the player can spell again or the level is over.</summary>
	public static void Turn() {
		Assert.True(Engine.RunUntil(() => Level.CurrentState() == LevelManager.State.WaitingForWord || !Level.IsGameActive(), 60));
	}
}
