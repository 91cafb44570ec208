using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Soomla.Levelup;

/// <summary>
/// Runs one level of the game scene: the run through the dungeon, the battle states, the
/// spelled words and the level's end.
/// </summary>
public class LevelManager : Singleton<LevelManager> {
	public enum State { Running, WaitingForWord, Attacking, PostAttack, MobAttack, PostMobAttack, EndGame }

	public delegate bool StateDelegate();

	[HideInInspector]
	public Player player;
	[HideInInspector]
	public LevelDefinition levelDefinition;
	[HideInInspector]
	public bool showMissHelp;
	public Transform cameraTransform;

	State state = State.Running;
	Dictionary<State, List<StateDelegate>> stateDelegates = new Dictionary<State, List<StateDelegate>>();
	Dictionary<State, List<StateDelegate>> endStateDelegates = new Dictionary<State, List<StateDelegate>>();
	Queue<StateDelegate> pendingDelegates = new Queue<StateDelegate>();
	WordManager.SpelledWord spelledWord;
	int levelScore;

	public WordManager.SpelledWord SpelledWord {
		get { return spelledWord; }
	}

	protected override void Awake() {
		base.Awake();
		levelDefinition = CurrentLevel().GetLevelDefinition();
	}

	void Start() {
		DungeonManager dungeon = Singleton<DungeonManager>.Instance;
		DungeonGenerator generator = Singleton<DungeonGenerator>.Instance;
		if (IsEndless()) {
			dungeon.GenerateNextEndlessMob();
			generator.GenerateWalls(generator.wallWidth);
		} else {
			dungeon.GenerateMobs();
			generator.GenerateWalls(dungeon.DungeonLength());
		}
		player.StartMoving();
	}

	public State CurrentState() {
		return state;
	}

	/// <summary>
	/// A delegate that ends the state runs after the state's other delegates.
	/// </summary>
	public void AddStateDelegate(State forState, StateDelegate stateDelegate, bool endsState) {
		Dictionary<State, List<StateDelegate>> table = endsState ? endStateDelegates : stateDelegates;
		if (!table.ContainsKey(forState)) {
			table[forState] = new List<StateDelegate>();
		}
		table[forState].Add(stateDelegate);
	}

	/// <summary>
	/// The end of the game is final: later states are ignored.
	/// </summary>
	public void SetState(State newState) {
		if (state == State.EndGame) {
			return;
		}
		state = newState;
		pendingDelegates = new Queue<StateDelegate>(Delegates(stateDelegates, newState).Concat(Delegates(endStateDelegates, newState)));
		InvokeNextStateChangeDelegate();
	}

	static List<StateDelegate> Delegates(Dictionary<State, List<StateDelegate>> table, State forState) {
		return table.ContainsKey(forState) ? table[forState] : new List<StateDelegate>();
	}

	/// <summary>
	/// Runs the state's delegates in order until one returns false; that one calls this again
	/// to go on. A state set by a delegate replaces the rest of the chain.
	/// </summary>
	public void InvokeNextStateChangeDelegate() {
		Queue<StateDelegate> chain = pendingDelegates;
		while (chain == pendingDelegates && chain.Count > 0) {
			if (!chain.Dequeue()()) {
				return;
			}
		}
	}

	public bool IsGameActive() {
		return state != State.EndGame;
	}

	public Level CurrentLevel() {
		return Singleton<WorldManager>.Instance.currentLevel;
	}

	public bool IsEndless() {
		return CurrentLevel() == Singleton<WorldManager>.Instance.endlessLevel;
	}

	public int CurrentWordScore() {
		return spelledWord.score;
	}

	public Vector3 DirectionToCamera() {
		return (cameraTransform.position - player.transform.position).normalized;
	}

	public void OnEnemyEncountered(Mob mob) {
		player.EndMoving();
		Singleton<BattleController>.Instance.EngageMob(mob);
		OnPlayerTurn();
	}

	/// <summary>
	/// Bombs count down (and explode) before the player can spell.
	/// </summary>
	public void OnPlayerTurn() {
		if (showMissHelp) {
			showMissHelp = false;
			PlayerPrefs.SetInt("help_miss_shown", 1);
			Singleton<GameGui>.Instance.ShowMissHelp();
		}
		Singleton<BattleController>.Instance.currentMob.AI.OnPlayerTurn();
		Singleton<BoardManager>.Instance.OnPlayerTurn();
	}

	public bool CanSubmitWord() {
		return state == State.WaitingForWord && Singleton<WordManager>.Instance.IsWord(Singleton<BoardManager>.Instance.SelectedWord());
	}

	public void SubmitWord() {
		BoardManager board = Singleton<BoardManager>.Instance;
		spelledWord = new WordManager.SpelledWord(board.SelectedWord(), board.SelectedTiles().Sum(t => t.letterDefinition.pointValue));
		foreach (ObjectiveManager.LevelObjective objective in Singleton<ObjectiveManager>.Instance.WordSpelled(spelledWord)) {
			Singleton<GameGui>.Instance.OnObjectiveUpdated(objective);
		}
		if (spelledWord.specialWord != null) {
			Singleton<SpecialWordManager>.Instance.OnWordUsed(spelledWord.specialWord);
		}
		levelScore += spelledWord.score;
		board.OnWordSpelled();
		SetState(State.Attacking);
		Singleton<BattleController>.Instance.WordSpelled();
	}

	/// <summary>
	/// Runs on to the next mob (in endless a new one) or, with none left, ends the level.
	/// </summary>
	public void ContinueDungeon() {
		if (IsEndless()) {
			Singleton<DungeonManager>.Instance.GenerateNextEndlessMob();
		}
		if (!Singleton<DungeonManager>.Instance.NextMob()) {
			EndGame();
			return;
		}
		SetState(State.Running);
		player.StartMoving();
	}

	public void AddCoins(int amount) {
		Singleton<CoinManager>.Instance.AddCoins(amount);
	}

	/// <summary>
	/// A won level records its score and stars and is completed, which opens the next level's
	/// gate; endless keeps its best score; a lost level costs a life.
	/// </summary>
	public void EndGame() {
		if (state == State.EndGame) {
			return;
		}
		SetState(State.EndGame);
		player.EndMoving();
		foreach (ObjectiveManager.LevelObjective objective in Singleton<ObjectiveManager>.Instance.CheckEndGameConditions()) {
			Singleton<GameGui>.Instance.OnObjectiveUpdated(objective);
		}

		Level level = CurrentLevel();
		bool won = !player.IsDead() && !IsEndless();
		int stars = 0;
		if (IsEndless()) {
			Singleton<WorldManager>.Instance.endlessScore.SetTempScore(levelScore, true);
		} else if (won) {
			int threeStarScore = levelDefinition.ThreeStarScore();
			stars = levelScore >= threeStarScore ? 3 : levelScore >= threeStarScore * 2 / 3 ? 2 : 1;
			level.Scores["point" + level.ID].SetTempScore(levelScore, true);
			level.SetStars(stars);
		}
		level.End(won);

		if (won) {
			if (level.globalIndex > Singleton<WorldManager>.Instance.HighestLevelCompleted()) {
				PlayerPrefs.SetInt("HighestLevel", level.globalIndex);
			}
			Singleton<TopBar>.Instance.OnStarsChanged();
		} else {
			Singleton<LifeManager>.Instance.LoseLife();
		}
		Singleton<GameGui>.Instance.ShowResult(won, levelScore, stars);
	}
}
