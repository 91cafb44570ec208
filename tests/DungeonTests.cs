/*
 * Checks how the dungeon lays its walls and places its mobs, in fixed levels and in endless mode,
 * by reading the generator's active children and the mob list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests {
	/// <summary>
	/// Returns the names of the generator's active children in child order, so a test can compare
	/// the layout across runs.
	/// </summary>
	static string[] Walls() {
		return DungeonGenerator.Instance.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
	}

	[Fact]
	public void SameLevelGetsTheSameWallsAndItsMobsInARow() {
		Game.Play("cat", "Rat", "Goblin", "Slime");
		string[] walls = Walls();
		DungeonManager dungeon = DungeonManager.Instance;
		Assert.Equal(new[] { "Rat", "Goblin", "Slime" }, dungeon.Mobs.Select(m => m.GetName()));
		// The dungeon ends 10 units past the last mob, measured from its start position.
		Assert.Equal(dungeon.Mobs[2].transform.position.x + 10 - dungeon.dungeonStartPos, dungeon.DungeonLength());
		// Taking each wall as 10 units long, the walls laid cover the whole dungeon.
		Assert.True(walls.Length * 10 >= dungeon.DungeonLength());
		// A kill moves the next-mob pointer to the second mob and makes it active.
		dungeon.OnMobKilled();
		Assert.Equal(dungeon.Mobs[1], dungeon.NextMob());
		Assert.True(dungeon.Mobs[1].gameObject.activeSelf);

		// The mobs' spacing is random, so only the walls both dungeons are long enough for compare.
		Game.Play("cat", "Rat", "Goblin", "Slime");
		Assert.Equal(walls.Take(4), Walls().Take(4));
	}

	[Fact]
	public void SetPieceOfWeightZeroIsNeverLaid() {
		Game.Boot();
		GameScenes.levels[0].worldDefinition.setPieces.Reverse();
		Game.Start(GameScenes.levels[0], "cat");
		DungeonGenerator.Instance.GenerateWalls(3000);
		Assert.DoesNotContain("shrine(Clone)", Walls());
		// Over 3000 units the gate piece is laid at least once, while the shrine never is.
		Assert.Contains("gate(Clone)", Walls());
	}

	[Fact]
	public void EndlessSpawnsMobsByKillCountAndRecyclesWalls() {
		Game.Boot();
		Game.Start(GameScenes.endless, "chats chats chats");
		Assert.Equal("Rat", Game.Mob.GetName());
		for (int kills = 1; kills <= 3; kills++) {
			Game.Spell("chats");
			Game.Turn();
			Assert.Equal(kills, BattleController.Instance.mobsKilled);
			// Each new mob spawns ahead of the player.
			Assert.True(Game.Mob.transform.position.x > Game.Player.transform.position.x);
		}
		// Walls fall 30 units behind the player before they are reused ahead of him.
		float x = Game.Player.transform.position.x;
		Transform[] walls = DungeonGenerator.Instance.transform.Cast<Transform>().Where(w => w.gameObject.activeSelf).ToArray();
		// By now he has gone far enough for walls to have been recycled.
		Assert.True(x > 20);
		Assert.All(walls, w => Assert.True(w.position.x + 31 > x));
		Assert.True(walls.Max(w => w.position.x) > x + 20);

		// With the kill count forced to 60, the next spawned mob comes from entries 4 to 7 of the
		// endless list, both inclusive.
		BattleController.Instance.mobsKilled = 60;
		DungeonManager.Instance.GenerateNextEndlessMob();
		int index = DungeonManager.Instance.endlessMobs.IndexOf(DungeonManager.Instance.Mobs.Last().datablock);
		Assert.InRange(index, 4, 7);
	}

	[Fact]
	public void EndlessRunKeepsItsBestScore() {
		Game.Boot();
		Game.Start(GameScenes.endless, "at");
		Game.Player.Health = 100;
		Game.Spell("at");
		Game.Turn();
		Assert.False(Game.Level.IsGameActive());
		// The endless record is the run's score, 400 for the single at, and the loss still costs a
		// life.
		Assert.Equal(400, WorldManager.Instance.endlessScore.Record);
		Assert.Equal(4, LifeManager.Instance.CurrentLives());
	}
}
