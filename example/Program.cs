// The start: boots the game and plays it on the console, one line of input per player action.
using System;
using System.IO;
using System.Linq;
using Soomla.Levelup;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the game from the console by stepping the engine frame by frame; the last* fields hold
/// Report's view of the previous frame, so it prints only what changed.
/// </summary>
static class Program {
	static LevelManager lastLevel;
	static Mob lastMob;
	static int lastMobHealth;
	static int lastPlayerHealth;
	static string[] lastNotes;

	static void Main() {
		// The whole dictionary file's text becomes the word list, and two seconds of frames let
		// the boot scene start and the world scene load before the first prompt.
		GameScenes.Boot(File.ReadAllText("/usr/share/dict/american-english"));
		Frames(() => false, 2);
		while (LevelSelect()) {
		}
	}

	static void Say(string format, params object[] args) {
		Console.WriteLine(format, args);
	}

	static string Ask(string prompt) {
		Console.Write(prompt);
		string line = Console.ReadLine();
		// End of input counts as quit, and every answer is trimmed and lower-cased, which Spell
		// relies on to match the lowercase letter table.
		return line == null ? "quit" : line.Trim().ToLower();
	}

	static bool InLevelSelect() {
		// The level list is up once the top bar exists, no LevelManager is left from a game scene,
		// and the event system is enabled.
		return TopBar.Instance && !LevelManager.Instance && GameObject.FindObjectOfType<EventSystem>().enabled;
	}

	/// <summary>Steps frames, telling what happens, until done() holds or the time is up.</summary>
	static bool Frames(Func<bool> done, float seconds) {
		// Engine time advances by frameTime per step, so seconds counts engine time; the result
		// tells whether done held when the loop stopped.
		for (float t = 0; t < seconds && !done(); t += Engine.frameTime) {
			Engine.Step();
			Report();
		}
		return done();
	}

	static bool LevelSelect() {
		TopBar bar = TopBar.Instance;
		Say("\nCoins {0}   Lives {1}   Stars {2}{3}   Unlock-all-words items {4}", bar.coinText.text, bar.livesText.text, bar.starsText.text,
			bar.buyLivesButton.activeSelf ? "   next life in " + bar.lifeRegenTimeText.text : "",
			GameObject.FindObjectOfType<VirtualGoodText>().GetComponent<UnityEngine.UI.Text>().text);
		WorldManager worlds = WorldManager.Instance;
		// Each world line lists its levels, with one star per earned star, or (closed) when a
		// level cannot start yet.
		for (int i = 0; i < worlds.WorldCount(); i++) {
			Say(string.Join("   ", worlds.GetWorld(i).InnerWorldsMap.Values.Cast<Level>().Select(l =>
				l.ID + (l.GetLevelDefinition().CanStart() ? " " + new string('*', l.StarCount()) : " (closed)"))));
		}
		Say("endless (best {0})", Math.Max(0, worlds.endlessScore.Record));
		// The engine keeps running frames while the player reads the level list.
		System.Diagnostics.Stopwatch waited = System.Diagnostics.Stopwatch.StartNew();
		string input = Ask("Level to play, endless, offer <coins>, lives or quit: ");
		// Runs as many seconds of frames as the player spent typing, so 12 seconds of reading
		// gives 12 seconds of frames and engine timers keep pace with real time.
		Frames(() => false, (float)waited.Elapsed.TotalSeconds);
		int coins;
		if (input == "quit") {
			return false;
		} else if (input.StartsWith("offer ") && int.TryParse(input.Substring(6), out coins)) {
			// For "offer 50", the text after the six-character prefix gives coins 50, which
			// completes the offer; a tenth of a second of frames then lets it take effect.
			AlriLin.Instance.ShowOfferWall();
			AlriLin.Instance.OnOfferCompleted(coins.ToString());
			Frames(() => false, 0.1f);
			return true;
		} else if (input == "lives") {
			bar.BuyLivesClicked();
			Say("Out-of-lives dialog: {0} lives, buying is not part of this game.", LifeManager.Instance.CurrentLives());
			return true;
		}
		Level level = input == "endless" ? worlds.endlessLevel : SoomlaLevelUp.GetWorld(input) as Level;
		if (level == null) {
			Say("There is no level {0}.", input);
		} else if (!level.GetLevelDefinition().CanStart()) {
			Say("{0} is closed: win the level before it first.", level.ID);
		} else if (LifeManager.Instance.CurrentLives() == 0) {
			LifeManager.Instance.ShowOutOfLives();
			Say("You are out of lives; the next one comes in {0}.", bar.lifeRegenTimeText.text);
		} else {
			worlds.SetLevel(level);
			worlds.LoadGame(true, false);
			return Play();
		}
		return true;
	}

	/// <summary>Plays levels until the player goes back to the level list (true) or quits.</summary>
	static bool Play() {
		while (true) {
			WaitForTurn();
			if (LevelManager.Instance.IsGameActive()) {
				PrintBoard();
				string word = Ask("Word (or quit): ");
				if (word == "quit") {
					return false;
				}
				Spell(word);
				continue;
			}
			// Next is offered only when a following level exists and the current one is completed.
			bool next = WorldManager.Instance.HasNextLevel() && WorldManager.Instance.currentLevel.IsCompleted();
			string choice = Ask(next ? "next, retry, levels or quit: " : "retry, levels or quit: ");
			if (choice == "next" && next) {
				WorldManager.Instance.LoadNextLevel(true);
			} else if (choice == "retry") {
				WorldManager.Instance.LoadGame(true, true);
			} else if (choice == "levels") {
				WorldManager.Instance.LoadLevelSelect(true);
				Frames(InLevelSelect, 30);
				return true;
			} else if (choice == "quit") {
				return false;
			}
		}
	}

	/// <summary>
	/// Runs until the player can spell or the level's result shows, then a second more, in which
	/// a mob that attacks on its own may act. A scene being loaded is waited for first.
	/// </summary>
	static void WaitForTurn() {
		LevelManager previous = LevelManager.Instance;
		// After a result a fresh load is pending; waiting for a LevelManager other than the ended
		// one keeps the old scene's state from counting as ready.
		if (previous && !previous.IsGameActive()) {
			Frames(() => LevelManager.Instance && LevelManager.Instance != previous, 30);
		}
		Func<bool> ready = () => LevelManager.Instance.CurrentState() == LevelManager.State.WaitingForWord || GameGui.Instance.resultPanel.activeSelf;
		do {
			// Each round runs until spelling is possible or the result shows, up to 600 seconds,
			// then one more second; if that second changed the state, the round repeats.
			Frames(() => LevelManager.Instance && ready(), 600);
			Frames(() => false, 1);
		} while (!ready());
	}

	static void PrintBoard() {
		var tiles = BoardManager.Instance.Tiles();
		// Tiles print four to a row, so 16 tiles make four rows; frozen outranks a bomb, so "E~"
		// is frozen and "K2" holds a bomb with two turns left.
		for (int i = 0; i < tiles.Count; i += 4) {
			Say("   " + string.Join("  ", tiles.Skip(i).Take(4).Select(t => t.letterDefinition.letter.ToUpper() +
				(t.IsFrozen() ? "~" : t.HasBomb() ? t.tileBomb.turnsRemaining.ToString() : " "))));
		}
		Mob mob = BattleController.Instance.currentMob;
		Say("You {0}/{1} HP   {2} {3}/{4} HP   (~ frozen, a digit: bomb turns left)", LevelManager.Instance.player.Health,
			LevelManager.Instance.player.maxHealth, mob.GetName(), mob.Health, mob.maxHealth);
	}

	/// <summary>Clicks a free tile for each letter, then the submit button.</summary>
	static void Spell(string word) {
		BoardManager board = BoardManager.Instance;
		foreach (char letter in word) {
			// Takes the first unselected, unfrozen tile with the letter, so a repeated letter
			// needs that many such tiles: "door" needs two O tiles.
			Tile tile = board.Tiles().FirstOrDefault(t => !t.IsSelected() && !t.IsFrozen() && t.letterDefinition.letter == letter.ToString());
			if (!tile) {
				Say("The letters of \"{0}\" are not free on the board.", word);
				ClearSelection();
				return;
			}
			tile.OnClick();
		}
		// The submit buttons show only while the selection is a dictionary word, so their state
		// doubles as the word check.
		if (!board.submitWordButtons.shown) {
			Say("\"{0}\" is not a word.", word);
			ClearSelection();
			return;
		}
		board.submitWordButtons.SubmitClicked();
	}

	static void ClearSelection() {
		// Iterates a copy, since deselection removes tiles from the list SelectedTiles returns.
		foreach (Tile tile in BoardManager.Instance.SelectedTiles().ToList()) {
			tile.OnClick();
		}
	}

	/// <summary>Tells what changed in the battle since the last frame.</summary>
	static void Report() {
		LevelManager level = LevelManager.Instance;
		// Nothing to tell until a game scene has a player and a laid board.
		if (!level || !level.player || BoardManager.Instance.Tiles().Count == 0) {
			return;
		}
		Player player = level.player;
		Mob mob = BattleController.Instance.currentMob;
		GameGui gui = GameGui.Instance;
		string[] notes = Notes(gui, player);
		// A new level resets the baselines, so values left from the last level are not told as
		// changes.
		if (level != lastLevel) {
			lastLevel = level;
			lastNotes = notes;
			lastPlayerHealth = player.Health;
		}
		if (mob && mob != lastMob) {
			Say("A {0} blocks the way: {1} ({2} HP)", mob.GetName(), mob.datablock.description, mob.Health);
			lastMob = mob;
			lastMobHealth = mob.Health;
		} else if (mob && mob.Health != lastMobHealth) {
			Say(mob.IsDead() ? "The {0} takes {1} damage and is defeated!" : "The {0} takes {1} damage ({2} HP left).",
				mob.GetName(), lastMobHealth - mob.Health, mob.Health);
			lastMobHealth = mob.Health;
		}
		if (player.Health != lastPlayerHealth) {
			// Argument 0 is the loss and 2 the gain; 5000 falling to 4400 prints "You take 600
			// damage (4400 HP left)."
			Say(player.Health < lastPlayerHealth ? "You take {0} damage ({1} HP left)." : "You heal {2} ({1} HP).",
				lastPlayerHealth - player.Health, player.Health, player.Health - lastPlayerHealth);
			lastPlayerHealth = player.Health;
		}
		for (int i = 0; i < notes.Length; i++) {
			// Slots compare by index with the last frame; a changed slot prints unless it is
			// empty, so a help or result panel closing prints nothing.
			if (notes[i] != lastNotes[i] && notes[i] != "") {
				Say(notes[i]);
			}
		}
		lastNotes = notes;
	}

	static string[] Notes(GameGui gui, Player player) {
		int stars = gui.victoryStars.Count(s => s.tweenIn.gameObject.activeSelf);
		return new[] {
			"Power word: " + gui.specialWordFlyingText.text.text,
			"Mission: " + gui.objectiveText.text,
			"Coins: " + TopBar.Instance.coinText.text,
			gui.poisonIndicator.activeSelf ? "You are poisoned." : "The poison is cured.",
			player.IsShielded() ? "A shield surrounds you." : "Your shield breaks.",
			gui.missHelpPanel.activeSelf ? "Help: some enemies absorb words; spell what the enemy's description asks for." : "",
			gui.resultPanel.activeSelf ? gui.resultText.text + " " + new string('*', stars) : "" };
	}
}
