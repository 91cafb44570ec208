/*
 * Covers the game outside battle: booting and scene loading, and the world and level map with its
 * gating and star scores. It also covers ads, offer coins, store items, saving, quality choice and
 * the dictionary. Most tests boot through the Game helper and read manager singletons, PlayerPrefs
 * and UI text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlgoLib;
using Soomla.Levelup;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorldTests {
	[Fact]
	public void LoadingStartsTheWorldSceneAndTheManagersStay() {
		Engine.Reset();
		GameScenes.Boot(Game.Words);
		WorldManager worldManager = WorldManager.Instance;
		// The top bar only exists after one engine step.
		Assert.False(TopBar.Instance);
		Engine.Step();
		Assert.True(TopBar.Instance);
		Game.Start(GameScenes.levels[0], "cat");
		// The world manager outlives the scene change into the level.
		Assert.Equal(worldManager, WorldManager.Instance);
		Assert.Equal("forest_1", Game.Level.CurrentLevel().ID);
	}

	[Fact]
	public void WorldsHoldSortedLevelsEachGatedOnTheOneBefore() {
		Game.Boot();
		WorldManager worlds = WorldManager.Instance;
		Assert.Equal(2, worlds.WorldCount());
		Assert.Equal(1, worlds.WorldIndex(worlds.GetWorld(1)));
		Level[] levels = worlds.GetWorld(0).InnerWorldsMap.Values.Cast<Level>().ToArray();
		Assert.Equal(new[] { "forest_1", "forest_2", "forest_3" }, levels.Select(l => l.ID));
		// Levels come back sorted by ID and numbered globally from 1, and LevelIndex returns the
		// number as a string.
		Assert.Equal(new[] { 1, 2, 3 }, levels.Select(l => l.globalIndex));
		Assert.Equal("3", levels[2].GetLevelDefinition().LevelIndex());
		Assert.True(GameScenes.levels[0].CanStart());
		Assert.False(GameScenes.levels[1].CanStart());
		// A value of -1 means no level has been completed yet.
		Assert.Equal(-1, worlds.HighestLevelCompleted());
		Assert.Equal(0, levels[0].StarCount());

		// Completing the last forest level opens the first cave level and the endless level.
		levels[2].SetCompleted(true);
		Level caves = (Level)worlds.GetWorld(1).GetInnerWorldAt(0);
		Assert.True(caves.CanStart());
		Assert.True(worlds.endlessLevel.CanStart());
		worlds.SetLevel(levels[2]);
		Assert.True(worlds.HasNextLevel());
		// The next level crosses into the second world, whose ID is saved as the current world.
		worlds.LoadNextLevel();
		Assert.Equal(caves, worlds.currentLevel);
		Assert.Equal(caves.ParentWorld.ID, PlayerPrefs.GetString("CurrentWorld"));
		worlds.SetLevel((Level)worlds.GetWorld(1).GetInnerWorldAt(1));
		// The last level of the last world has no next level.
		Assert.False(worlds.HasNextLevel());
	}

	[Fact]
	public void ThreeStarScoreGrowsWithMobsAndHealth() {
		Game.Boot();
		LevelDefinition level = GameScenes.levels[0];
		Assert.Equal(6500, level.TotalMobHealth());
		// The expected score sums to 7500 + 4400 + 4875 = 16775.
		Assert.Equal(7500 + 2 * 2200 + 4875, level.ThreeStarScore());
	}

	[Fact]
	public void SceneChangesBehindClosedDoors() {
		Game.Boot();
		Engine.Run(2);
		EventSystem input = GameObject.FindObjectOfType<EventSystem>();
		WorldManager.Instance.SetLevel(GameScenes.levels[0].level);
		WorldManager.Instance.LoadGame(true, false);
		// Input is switched off as soon as the load starts, and it stays off until the new scene
		// is in and the doors open.
		Assert.False(input.enabled);
		Engine.Run(0.3f);
		Assert.False(LevelManager.Instance);
		Assert.True(Engine.RunUntil(() => LevelManager.Instance, 1));
		Assert.False(input.enabled);
		Assert.True(Engine.RunUntil(() => input.enabled, 2));
		Engine.Run(1);
		// A second after input returns, the doors' holder is hidden.
		Assert.False(SceneTransition.Instance.doors[0].transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void AdShowsBetweenScenesOnlyWhenDue() {
		Game.Boot();
		AdManager ads = AdManager.Instance;
		Assert.False(ads.ShouldShowAd());
		WorldManager.Instance.LoadLevelSelect(true);
		// No ad is due at boot, so a scene change shows none.
		Engine.Run(3);
		Assert.Equal(0, PlayerPrefs.GetInt("HasShownAd"));

		Engine.Run(300);
		// After 300 seconds an ad is due and loaded. The next scene change shows it and resets the
		// timer, which falls due again after 180 more seconds.
		Assert.True(ads.ShouldShowAd());
		Assert.True(ads.AdIsReady());
		WorldManager.Instance.LoadLevelSelect(true);
		Engine.Run(3);
		Assert.Equal(1, PlayerPrefs.GetInt("HasShownAd"));
		Assert.True(TopBar.Instance);
		Assert.False(ads.ShouldShowAd());
		Engine.Run(180);
		Assert.True(ads.ShouldShowAd());
	}

	[Fact]
	public void CompletedOfferAddsItsCoins() {
		Game.Boot();
		AlriLin.Instance.ShowOfferWall();
		// The reward string is parsed as a number, so "five" fails to parse and adds nothing.
		AlriLin.Instance.OnOfferCompleted("5");
		Assert.Equal(5, CoinManager.Instance.CurrentCoins());
		Assert.Equal("5", TopBar.Instance.coinText.text);
		Assert.Throws<FormatException>(() => AlriLin.Instance.OnOfferCompleted("five"));
		Assert.Equal(5, CoinManager.Instance.CurrentCoins());
	}

	[Fact]
	public void OfferWallWithoutIdsIsNeverStarted() {
		Game.Boot();
		AlriLin wall = new GameObject("wall").AddComponent<AlriLin>();
		Engine.Step();
		// Unlike the booted instance, a freshly added component throws NullReferenceException from
		// ShowOfferWall.
		Assert.Throws<NullReferenceException>(() => wall.ShowOfferWall());
	}

	[Fact]
	public void ItemLabelFollowsTheItemsBalance() {
		Game.Boot();
		Engine.Step();
		Text label = GameObject.FindObjectOfType<VirtualGoodText>().GetComponent<Text>();
		Assert.Equal("0", label.text);
		SpecialWordDefinition longWord = new SpecialWordDefinition { word = "shield" };
		Assert.False(longWord.IsUnlocked());
		// Granting one unlock item updates the label and unlocks shield.
		StoreInventory.GiveItem(SoomlaAssets.ITEM_UNLOCK_WORDS_ITEM_ID, 1);
		Assert.Equal("1", label.text);
		Assert.True(longWord.IsUnlocked());
	}

	/// <summary>
	/// Stores a single int, so Load must read in the same order and width that Save wrote.
	/// </summary>
	class Saved : MonoBehaviour, ISaveable {
		public int value;

		public void Save(BinaryWriter writer) {
			writer.Write(value);
		}

		public void Load(BinaryReader reader) {
			value = reader.ReadInt32();
		}
	}

	[Fact]
	public void SaveWritesAndLoadReadsEverySaveableInOrder() {
		Game.Play("cat");
		// A fresh temporary folder keeps this save file apart from any other run's.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		SaveManager saves = new GameObject("saves").AddComponent<SaveManager>();
		Saved first = saves.gameObject.AddComponent<Saved>();
		Saved second = saves.gameObject.AddComponent<Saved>();
		// Items are saved and loaded in list order, with the player last, so both calls must walk
		// the same list.
		saves.saveManagers = new List<MonoBehaviour> { first, second, Game.Player };
		first.value = 1;
		second.value = 2;
		saves.Save();
		first.value = second.value = 0;
		saves.Load();
		// The save file is removed before the checks run, so a failed assertion leaves no file
		// behind.
		File.Delete(Application.persistentDataPath + "\\wd_save.bin");
		Assert.Equal(new[] { 1, 2 }, new[] { first.value, second.value });
		// Saving also records the current level's ID.
		Assert.Equal("forest_1", PlayerPrefs.GetString("savedLevel"));
	}

	[Fact]
	public void QualityIsChosenFromMemoryOnce() {
		Game.Boot();
		int memory = SystemInfo.systemMemorySize;
		int[] steps = { 400, 700, 1500, 2200 };
		// The quality level is the number of thresholds the memory reaches: with 1600 MB, 400, 700
		// and 1500 count, giving level 3.
		Assert.Equal(steps.Count(s => memory >= s), QualitySettings.GetQualityLevel());
		QualitySettings.SetQualityLevel(0, true);
		// A second chooser leaves the level that was set by hand alone.
		new GameObject("again").AddComponent<QualityChooser>();
		Engine.Step();
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void DictionaryHoldsWholeWordsOnly() {
		Game.Boot();
		WordManager words = WordManager.Instance;
		Assert.True(words.IsWord("cat"));
		Assert.True(words.IsWord("cats"));
		Assert.False(words.IsWord("ca"));
		// Prefixes and extensions of listed words are not words, and neither is the empty string.
		Assert.False(words.IsWord("catsup"));
		Assert.False(words.IsWord(""));
		// A trie entry prints as its key and value in brackets.
		Assert.Equal("[ab, 3]", new TrieEntry<int>("ab", 3).ToString());
	}
}
