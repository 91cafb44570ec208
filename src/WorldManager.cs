/*
 * Builds a Soomla LevelUp hierarchy at startup from the inspector's world and level definitions,
 * then starts LevelUp and the store. SetupWorld creates one inner world per WorldDefinition and
 * fills each with its levels in name order. Each level is gated on completing the level before it,
 * and the first level of a world is gated on the previous world's last level. The endless level is
 * built separately and never added to the hierarchy. The levels list and the global index counter
 * drive next-level navigation, and the dictionary maps level IDs back to their definitions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Soomla;
using Soomla.Levelup;
public class WorldManager : Singleton<WorldManager> {
   
	public List<LevelDefinition> levelDefinitions;
	public List<WorldDefinition> worldDefinitions;
	/// <summary>
	/// Keyed by Level ID and filled during setup; GetLevelDefinition throws for an ID that was
	/// never added.
	/// </summary>
	private Dictionary<string, LevelDefinition> levelDefinitionsDictionary = new Dictionary<string, LevelDefinition>();

	[HideInInspector]
	public Level currentLevel;

	/// <summary>
	/// Holds the levels in creation order, so each globalIndex matches its position plus one.
	/// </summary>
	List<Level> levels = new List<Level>();
	List<World> worlds = new List<World>();


	public static bool didSelectLevel;

	
	public static int StarScoreIndex = 1;
	public static string leaderboardId = "YOUR_LEADERBOARD_ID";

	/// <summary>
	/// Next global index, shared across all worlds; the endless level never takes one.
	/// </summary>
	int index = 1;

	World mainWorld;

	[HideInInspector]
	public bool showIntro;

	public LevelDefinition endlessLevelDefinition;
	public WorldDefinition endlessWorldDefinition;

	[HideInInspector]
	public Level endlessLevel;

	[HideInInspector]
	public Score endlessScore;

	// Use this for initialization
	void Start () {
		SetupWorld();
	}

	void SetupWorld() {
		mainWorld = new World("main_world", null, null, null, null);
		// This is set before the loop because AddWorldLevels finds each new world through
		// SoomlaLevelUp.GetWorld, before Initialize runs.
		SoomlaLevelUp.InitialWorld = mainWorld;
		// Carries the last world built so its final level can gate the next world's first level.
		World previousWorld = null;
		foreach(var worldDefinition in worldDefinitions) {
			World world = AddWorld("world_" + worldDefinition.name);
			AddWorldLevels(worldDefinition, previousWorld);

			previousWorld = world;
		}
		SetupEndlessWorld();
		// Runs only after every world, level and gate has been added.
		SoomlaLevelUp.Initialize(mainWorld);
		Soomla.Store.SoomlaStore.Initialize(new SoomlaAssets());
	}

	void AddWorldLevels(WorldDefinition worldDefinition, World previousWorld) {
		
		//Create a list of all levels that belong to this world.
		var levelDefinitionsCopy = levelDefinitions.Where(l=>l.name.StartsWith(worldDefinition.name + "_")).ToList();

		// string.CompareTo compares text, not numbers, so "forest_10" sorts before "forest_2" and
		// level order follows that.
		levelDefinitionsCopy.Sort(delegate(LevelDefinition definition, LevelDefinition levelDefinition) {
			return definition.name.CompareTo(levelDefinition.name);
		});


		//Find world of this world definition.
		var world = SoomlaLevelUp.GetWorld("world_" + worldDefinition.name);
		// On failure this world gets no levels and no gates.
		if(world == null) {
			Debug.LogError("Can't locate world " + worldDefinition.name);
			return;
		}

		//Setup levels and scores.
		foreach(var levelDefinition in levelDefinitionsCopy) {
			
			Level level = new Level(levelDefinition.LevelId());
			// Example: a first world with three levels gives them 1, 2 and 3, and the next world
			// starts at 4.
			level.globalIndex = index;
			index++;
			levelDefinition.level = level;
			Score pointScore = new Score("point" + levelDefinition.LevelId(), "Point Score", true);
			Score starScore = new Score("star" + levelDefinition.LevelId(), "Star Score", true);
			levelDefinition.worldDefinition = GetWorldDefinition(world);
			// The point score is added before the star score; any code that reads a level's scores
			// by position depends on this order.
			level.AddScore(pointScore);
			level.AddScore(starScore);
			world.AddInnerWorld(level);
			// Dictionary.Add throws if two definitions share a level ID.
			levelDefinitionsDictionary.Add(level.ID, levelDefinition);
			levels.Add(level);
		}

		AddGatesToLevels(world, previousWorld);
		
	}

	void SetupEndlessWorld() {
		endlessLevel = new Level("endless");
		levelDefinitionsDictionary["endless"] = endlessLevelDefinition;
		endlessLevelDefinition.worldDefinition = endlessWorldDefinition;
		endlessLevelDefinition.level = endlessLevel;
		endlessScore = new Score("endlessScore", "Endless Score", true);
		endlessLevel.AddScore(endlessScore);

	}

	World AddWorld(string worldName) {
		World world = new World(worldName, null, null, null, null);
		worlds.Add(world);
		mainWorld.AddInnerWorld(world);
		return world;
	}

	void AddGatesToLevels(World world, World previousWorld) {
		if(previousWorld != null) {
			// The cross-world gate takes index 0, the slot the loop below skips.
			AddGateToLevel(world, 0, (Level)previousWorld.GetInnerWorldAt(previousWorld.InnerWorldsMap.Count - 1), (Level)world.GetInnerWorldAt(0));
		}
		// Starts at 1 because the first level has no predecessor within the world.
		for(int i = 1; i < world.InnerWorldsMap.Count; i++) {
			var prevLevel = (Level)world.GetInnerWorldAt(i - 1);
			var currentLevel = (Level)world.GetInnerWorldAt(i);

			AddGateToLevel(world, i, prevLevel, currentLevel);
		}
	}

	static void AddGateToLevel(World world, int levelIndex, Level previousLevel, Level currentLevel) {
		
		// IDs are built from the world ID and level index, so each gate ID is unique within a
		// world.
		Gate prevLevelWorldGate = new WorldCompletionGate("prevLevelCompletionGate_"+ world.ID + "_level_" + levelIndex, 
			previousLevel.ID);
		var levelGateList = new GatesListAND("gate_" + world.ID + "_level_" + levelIndex, new List<Gate>() {prevLevelWorldGate});
		currentLevel.Gate = levelGateList;
	}

	// Update is called once per frame
	void Update () {
	}

	public LevelDefinition GetLevelDefinition(Level level) {
		return levelDefinitionsDictionary[level.ID];
	}

	public WorldDefinition GetWorldDefinition(World world) {
		return worldDefinitions.First(w=>"world_" + w.name == world.ID);
	}

	public void SetLevel(Level level) {
		this.currentLevel = level;
		// Static, so the flag is still set after a scene change.
		didSelectLevel = true;
	}

	internal void LoadLevelSelect(bool shouldShowAd = false)
	{
		Singleton<SceneTransition>.Instance.ChangeScene("world", shouldShowAd);
	}

	public void LoadNextLevel(bool shouldShowAd = false)
	{
		Level nextLevel = NextLevel();
		// NextLevel returns null after the last level, which would throw here, so callers check
		// HasNextLevel first.
		if (nextLevel.ParentWorld != currentLevel.ParentWorld)
		{
			// Saved only when the move crosses into another world.
			PlayerPrefs.SetString("CurrentWorld", nextLevel.ParentWorld.ID);
		}
		SetLevel(nextLevel);
		LoadGame(true, shouldShowAd);
	}

	private Level NextLevel()
	{
		int curLevelIndex = this.currentLevel.globalIndex;

		// Finds the level whose index is one higher than the current level's; yields null when the
		// current level is the last.
		return this.levels.FirstOrDefault(l => l.globalIndex == curLevelIndex + 1);
	}
	
	internal bool HasNextLevel()
	{
		return NextLevel() != null;
	}

	public void LoadGame(bool _showIntro, bool shouldShowAd)
	{
		showIntro = _showIntro;
		Singleton<SceneTransition>.Instance.ChangeScene("game", shouldShowAd);
	}

	/// <summary>
	/// Compares references and returns -1 for a world not built by SetupWorld.
	/// </summary>
	public int WorldIndex(World world) {
		for(int i = 0; i < this.worlds.Count(); i++) {
			if(worlds[i] == world) {
				return i;
			}
		}
		return -1;
	}

	public int WorldCount() {
		return this.worlds.Count;
	}

	public World GetWorld(int worldIndex) {
		return this.worlds[worldIndex];
	}


	public int HighestLevelCompleted() {
		// Returns -1 when nothing has been saved yet.
		return PlayerPrefs.GetInt("HighestLevel", -1);
	}

}
