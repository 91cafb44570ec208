// The engine's part of the game: the boot, "world" and "game" scenes built in code with plain
// data and blank art, wired as the scene files would wire them.
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;

/// <summary>
/// Builds each scene's objects in code. MakeData runs once at boot and keeps the shared assets in
/// these static fields; each Build method then points root at a new top object and attaches
/// components under it, handing them those assets.
/// </summary>
public static class GameScenes {
	public static List<LevelDefinition> levels;
	/// <summary>
	/// Mob assets keyed by name; Level and the dungeon setup look names up here, so a mob must be
	/// made before any level or list names it.
	/// </summary>
	public static Dictionary<string, MobDatablock> mobs;
	public static LevelDefinition endless;
	static List<WorldDefinition> worlds;
	static WorldDefinition endlessWorld;
	static List<LetterDefinition> letters;
	static List<WeaponManager.Weapon> weapons;
	static Dictionary<ObjectiveData.ObjectiveType, ObjectiveData> objectiveDatas;
	/// <summary>
	/// Blank prefabs made once in MakeData and shared by every scene built later; fx is both the
	/// effect and the impact prefab of every skill effect that Effect makes.
	/// </summary>
	static GameObject fx, mobPrefab, damagePop, iceBlock, deathEffect;
	static Tile tilePrefab;
	/// <summary>
	/// Default parent for Add; each Build method sets it to its scene's new top object before
	/// adding anything, so it must not be null when Add is called without a parent.
	/// </summary>
	static GameObject root;

	/// <summary>
	/// Registers the scenes, makes the data and builds the boot scene; the first frame loads "world".
	/// </summary>
	public static void Boot(string wordList) {
		Engine.Scenes["world"] = BuildWorld;
		Engine.Scenes["game"] = BuildGame;
		MakeData();
		BuildBoot(wordList);
	}

	/// <summary>
	/// Makes a named object under parent, or under the current root when none is given, and returns
	/// the component of type T added to it.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new() {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent ?? root.transform);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Unlike Add, it always needs a parent; passing active false makes a child that stays hidden
	/// until something activates it, as for dialogs, panels, ice and bombs.
	/// </summary>
	static GameObject Child(string name, Transform parent, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each call makes a new asset, so owners never share an effect; Effect(0.3f, 0.3f) gives delay
	/// 0.3 and additionalImpactDelay 0.3, with fx as both prefabs.
	/// </summary>
	static SkillEffectDatablock Effect(float delay, float impactDelay) {
		SkillEffectDatablock effect = ScriptableObject.CreateInstance<SkillEffectDatablock>();
		effect.effectPrefab = fx;
		effect.impactEffectPrefab = fx;
		effect.delay = delay;
		effect.additionalImpactDelay = impactDelay;
		return effect;
	}

	/// <summary>
	/// Adds the AI component to a new prefab named after the AI type and lets configure set its
	/// fields before it is returned; each call makes a separate prefab, so two mobs with DefaultAI
	/// get two objects.
	/// </summary>
	static BaseAI AI<T>(System.Action<T> configure = null) where T : BaseAI, new() {
		T ai = Engine.Prefab(typeof(T).Name).AddComponent<T>();
		if (configure != null) {
			configure(ai);
		}
		return ai;
	}

	/// <summary>
	/// Fills a mob asset, gives it its own attack effect and a model prefab holding a
	/// RenderObjectDefinition, an Animator and a spine child, and files it under name, replacing
	/// any earlier mob of that name.
	/// </summary>
	static void Mob(string name, int health, int damage, BaseAI ai, string description) {
		MobDatablock mob = ScriptableObject.CreateInstance<MobDatablock>();
		mob.name = name;
		mob.health = health;
		mob.damage = damage;
		mob.AI = ai;
		mob.description = description;
		mob.attackEffect = Effect(0.3f, 0.3f);
		GameObject model = Engine.Prefab(name + " model");
		RenderObjectDefinition render = model.AddComponent<RenderObjectDefinition>();
		render.animator = model.AddComponent<Animator>();
		render.spine = Child("spine", model.transform).transform;
		mob.renderPrefab = model;
		mobs[name] = mob;
	}

	/// <summary>
	/// populatedWords is split on spaces, so "heal dove" becomes heal and dove, whose letters
	/// BoardManager lays first; every mob name must already be in mobs or the lookup throws
	/// KeyNotFoundException.
	/// </summary>
	static LevelDefinition Level(string name, string populatedWords, params string[] mobNames) {
		LevelDefinition level = ScriptableObject.CreateInstance<LevelDefinition>();
		level.name = name;
		level.mobs = mobNames.Select(m => mobs[m]).ToArray();
		level.populatedWords = populatedWords.Split(' ');
		// BoardManager's random letters skip q, x and z in every level made here, so those letters
		// reach the board only through populated words.
		level.preventLetters = "qxz";
		return level;
	}

	static WorldDefinition World(string name) {
		WorldDefinition world = ScriptableObject.CreateInstance<WorldDefinition>();
		world.name = name;
		world.displayName = name;
		world.setPieces = new List<WorldDefinition.SetPiece>();
		// Each entry is name:weight:contiguous, so "gate:0.5:0" gives a prefab named gate with
		// weight 0.5 and allowContiguous false; each world makes its own prefabs, each with a
		// DungeonWall of size 10.
		foreach (string piece in "corridor:1:1 gate:0.5:0 shrine:0:0".Split(' ')) {
			string[] parts = piece.Split(':');
			GameObject prefab = Engine.Prefab(parts[0]);
			prefab.AddComponent<DungeonWall>().size = 10;
			world.setPieces.Add(new WorldDefinition.SetPiece { prefab = prefab, weight = float.Parse(parts[1]), allowContiguous = parts[2] == "1" });
		}
		return world;
	}

	static ObjectiveManager.LevelObjective Objective(ObjectiveData.ObjectiveType type, int quantity, int intVal = 0, string strVal = "") {
		return new ObjectiveManager.LevelObjective { objectiveType = type, quantityNeeded = quantity, intVal = intVal, strVal = strVal };
	}

	/// <summary>
	/// Order matters: fx must exist before Effect is called by Mob and by the chest's AI, and every
	/// mob must be made before Level looks names up.
	/// </summary>
	static void MakeData() {
		fx = Engine.Prefab("fx");
		damagePop = Engine.Prefab("damage pop");
		damagePop.AddComponent<Text>();
		iceBlock = Engine.Prefab("ice block");
		deathEffect = Engine.Prefab("death effect");
		ParticleSystem missEffect = Engine.Prefab("miss").AddComponent<ParticleSystem>();

		// Letter, points, weight: points are worth 100 each.
		letters = new List<LetterDefinition>();
		string[] table = "a1 9 b3 2 c3 2 d2 4 e1 12 f4 2 g2 3 h4 2 i1 9 j8 1 k5 1 l1 4 m3 2 n1 6 o1 8 p3 2 q10 1 r1 6 s1 4 t1 6 u1 4 v4 2 w4 2 x8 1 y4 2 z10 1".Split(' ');
		// Entries come in pairs, letter with points and then weight, so the loop steps by two: "a1
		// 9" gives letter a, pointValue 1 × 100 = 100 and weight 9, and "q10 1" gives 1000 and 1.
		for (int i = 0; i < table.Length; i += 2) {
			letters.Add(new LetterDefinition { letter = table[i].Substring(0, 1), pointValue = int.Parse(table[i].Substring(1)) * 100, distibutionWeight = float.Parse(table[i + 1]) });
		}

		mobs = new Dictionary<string, MobDatablock>();
		Mob("Rat", 2500, 600, AI<DefaultAI>(), "A plain brawler.");
		Mob("Goblin", 4000, 900, AI<DefaultAI>(), "A plain brawler.");
		Mob("Slime", 4000, 800, AI<MinLengthAI>(ai => { ai.minLength = 5; ai.missEffect = missEffect; }), "Only words of 5 letters or more get through.");
		Mob("Golem", 5000, 1000, AI<RequireLetterAI>(ai => { ai.requiredLetters = new[] { "e" }; ai.missEffect = missEffect; }), "Only words with an E hurt it.");
		Mob("Spider", 4000, 700, AI<PoisonAI>(ai => ai.poisonDamage = 300), "Its bite poisons.");
		Mob("Wolf", 3500, 700, AI<AutoAttackAI>(ai => ai.attackSpeed = 6), "Attacks on its own every few seconds.");
		Mob("Bomber", 4500, 600, AI<BomberAI>(ai => { ai.bombsToPlace = 2; ai.minTurns = 2; ai.maxTurns = 3; ai.damage = 1500; }), "Plants bombs on your tiles.");
		Mob("Yeti", 5000, 900, AI<FreezerAI>(ai => ai.tilesToFreeze = 3), "Freezes your tiles.");
		// One health and no damage; the dungeon takes this asset by name as chestDatablock and
		// leaves it out of its endless mob list.
		Mob("Chest", 1, 0, AI<TreasureChestAI>(ai => ai.coinsEffect = Effect(0, 0.2f)), "Open it for coins.");

		mobPrefab = Engine.Prefab("mob");
		// Every mob in the game scene starts from this one prefab, whose mount child serves as the
		// skill effect mount point.
		mobPrefab.AddComponent<Mob>().skillEffectMountPoint = Child("mount", mobPrefab.transform).transform;
		mobPrefab.AddComponent<AudioSource>();

		tilePrefab = Engine.Prefab("tile").AddComponent<Tile>();
		tilePrefab.letterText = Child("letter", tilePrefab.transform).AddComponent<Text>();
		// The ice and bomb children start inactive; RemoveTile calls Deactivate on both when a
		// tile leaves the board.
		tilePrefab.tileIce = Child("ice", tilePrefab.transform, false).AddComponent<TileIce>();
		GameObject bomb = Child("bomb", tilePrefab.transform, false);
		bomb.AddComponent<Image>();
		TileBomb tileBomb = tilePrefab.tileBomb = bomb.AddComponent<TileBomb>();
		tileBomb.tweenScale = bomb.AddComponent<uTweenScale>();
		tileBomb.tweenScale.onFinished.AddListener(tileBomb.OnScaledInComplete);
		tileBomb.flashTween = bomb.AddComponent<uTweenColor>();
		tileBomb.countdownText = Child("countdown", bomb.transform).AddComponent<Text>();
		tileBomb.countdownTweenAlpha = tileBomb.countdownText.gameObject.AddComponent<uTweenAlpha>();

		// Two worlds and a separate endless world, all handed to WorldManager in BuildBoot.
		worlds = new List<WorldDefinition> { World("forest"), World("caves") };
		endlessWorld = World("endless");
		// A mob list may repeat a name, as forest_3 fights Goblin twice; each name must be a key
		// in mobs.
		levels = new List<LevelDefinition> {
			Level("forest_1", "fire cat", "Rat", "Goblin"),
			Level("forest_2", "heal dove", "Goblin", "Slime", "Golem"),
			Level("forest_3", "venom", "Spider", "Wolf", "Goblin", "Rat", "Goblin"),
			Level("caves_1", "shield", "Bomber", "Yeti"),
			Level("caves_2", "frost", "Spider", "Bomber", "Yeti", "Wolf", "Golem"),
		};
		// The endless level names no mobs; its one populated word, zap, is also a Lightning power
		// word in the game scene.
		endless = Level("endless", "zap");

		objectiveDatas = new Dictionary<ObjectiveData.ObjectiveType, ObjectiveData>();
		string[] descriptions = {
			"Spell $ % [times]", "Deal # damage in one hit % [times]", "Use the letter $ in % [words]",
			"Spell % [words] starting with $", "Spell % [words] ending with $", "Defeat % [enemies] with one word",
			"Finish a level with # health or more", "Use @ power words % [times]", "Spell % [words] of # letters or more" };
		for (int i = 0; i < descriptions.Length; i++) {
			// Each description is keyed by casting its index to ObjectiveType, so entries 0 to 8
			// must follow the enum's order.
			objectiveDatas[(ObjectiveData.ObjectiveType)i] = new ObjectiveData { type = (ObjectiveData.ObjectiveType)i, description = descriptions[i], iconTextFormat = "#" };
		}

		weapons = new List<WeaponManager.Weapon>();
		// bonuses, missions and weaponNames are parallel by index and each holds three entries;
		// the Axe's mission list is empty.
		int[] bonuses = { 0, 25, 50 };
		List<ObjectiveManager.LevelObjective>[] missions = {
			new List<ObjectiveManager.LevelObjective> {
				// Objective(type, quantity, intVal): here quantity 3 with intVal 5, and quantity 1
				// with intVal 3000.
				Objective(ObjectiveData.ObjectiveType.Length, 3, 5), Objective(ObjectiveData.ObjectiveType.SingleDamage, 1, 3000) },
			new List<ObjectiveManager.LevelObjective> {
				Objective(ObjectiveData.ObjectiveType.OneShot, 1), Objective(ObjectiveData.ObjectiveType.MinHealthRemaining, 1, 5000) },
			new List<ObjectiveManager.LevelObjective>() };
		string[] weaponNames = { "Stick", "Sword", "Axe" };
		for (int i = 0; i < weaponNames.Length; i++) {
			ItemDatablock item = ScriptableObject.CreateInstance<ItemDatablock>();
			item.name = weaponNames[i];
			item.renderObject = Engine.Prefab(weaponNames[i] + " model");
			item.scale = Vector3.one;
			// Each weapon gets its own item asset, model prefab and unit scale; index 1 pairs
			// Sword with damageBonus 25 and the OneShot and MinHealthRemaining missions.
			weapons.Add(new WeaponManager.Weapon { item = item, damageBonus = bonuses[i], mission = missions[i] });
		}
	}

	static void BuildBoot(string wordList) {
		root = new GameObject("boot");
		// The root stays inactive while components are added and wired, so their Awake runs only
		// once the root is activated at the end, with every field already set.
		root.SetActive(false);
		Add<EventSystem>("event system");

		SceneTransition transition = Add<SceneTransition>("scene transition");
		transition.dontDestroyOnLoad = true;
		GameObject doors = Child("doors", transition.transform);
		transition.doors = new[] { Add<uTweenPosition>("left door", doors.transform), Add<uTweenPosition>("right door", doors.transform) };
		transition.doors[0].to = new Vector3(-5, 0, 0);
		transition.doors[1].to = new Vector3(5, 0, 0);
		// Both doors take 0.5 to move, to x -5 and +5, so the left door's finish alone calls
		// OnClosed.
		transition.doors[0].duration = transition.doors[1].duration = 0.5f;
		transition.doors[0].onFinished.AddListener(transition.OnClosed);

		WorldManager worldManager = Add<WorldManager>("world manager");
		worldManager.dontDestroyOnLoad = true;
		worldManager.levelDefinitions = levels;
		worldManager.worldDefinitions = worlds;
		worldManager.endlessLevelDefinition = endless;
		worldManager.endlessWorldDefinition = endlessWorld;

		AdManager adManager = Add<AdManager>("ads");
		AlriLin alriLin = adManager.gameObject.AddComponent<AlriLin>();
		alriLin.affiliateId = 1;
		alriLin.wallId = 1;
		// The event object is made here because the ads manager's listener is added to it right
		// after.
		alriLin.OnOfferCompletedEvent = new AlriLin.OfferEvent();
		alriLin.OnOfferCompletedEvent.AddListener(adManager.OfferWallCompleted);

		Add<CoinManager>("coins");
		LifeManager lives = Add<LifeManager>("lives");
		lives.outOfLivesDialog = Child("out of lives dialog", lives.transform, false);
		Add<AchievementManager>("achievements");
		SoundManager sound = Add<SoundManager>("sound");
		sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.clips = "freeze bombPlace shield_break".Split(' ').Select(n => new AudioClip { name = n }).ToList();
		Add<WeaponManager>("weapons").weapons = weapons;
		Add<WordManager>("words").wordList = new TextAsset(wordList);
		Add<QualityChooser>("quality");
		Add<Loading>("loading");
		root.SetActive(true);
	}

	/// <summary>
	/// Both the world and the game scene call this, each getting a fresh top bar under its own
	/// root.
	/// </summary>
	static void BuildTopBar() {
		TopBar bar = Add<TopBar>("top bar");
		bar.coinText = Add<Text>("coins", bar.transform);
		bar.livesText = Add<Text>("lives", bar.transform);
		bar.starsText = Add<Text>("stars", bar.transform);
		bar.lifeRegenTimeText = Add<Text>("regen time", bar.transform);
		bar.buyLivesButton = Child("buy lives", bar.transform);
		bar.addCoinText = Add<Text>("added coins", bar.transform);
		bar.addCoinTweenAlpha = bar.addCoinText.gameObject.AddComponent<uTweenAlpha>();
		bar.addCoinTweenScale = bar.addCoinText.gameObject.AddComponent<uTweenScale>();
	}

	static void BuildWorld() {
		root = new GameObject("world");
		root.SetActive(false);
		BuildTopBar();
		Add<Text>("unlocked words").gameObject.AddComponent<VirtualGoodText>().itemId = SoomlaAssets.ITEM_UNLOCK_WORDS_ITEM_ID;
		root.SetActive(true);
	}

	/// <summary>
	/// Adds one power-word category; animationTrigger is the word itself only for Misc, so "roar"
	/// gets trigger "roar", while every other category's words get an empty trigger.
	/// </summary>
	static void Category(SpecialWordDefinition.EffectType type, float damageBonus, string words) {
		SpecialWordCategory category = Add<SpecialWordCategory>(type + " words");
		category.category = type;
		category.damageBonus = damageBonus;
		category.icon = new Sprite();
		category.skillEffect = Effect(0.3f, 0.3f);
		category.specialWords = words.Split(' ').Select(w => new SpecialWordDefinition {
			word = w, animationTrigger = type == SpecialWordDefinition.EffectType.Misc ? w : string.Empty }).ToList();
	}

	static void BuildGame() {
		root = new GameObject("game");
		root.SetActive(false);
		// Makes the UI, Effects and Walls spawn pools; GameGui spawns and despawns damage pops
		// through the pool named UI.
		foreach (string pool in "UI Effects Walls".Split(' ')) {
			Add<SpawnPool>(pool + " pool").poolName = pool;
		}
		Add<TimerManager>("timers");
		LevelManager levelManager = Add<LevelManager>("level");
		levelManager.cameraTransform = Child("camera", root.transform).transform;
		levelManager.cameraTransform.position = new Vector3(0, 3, -10);
		Add<BattleController>("battle");
		EffectsController effects = Add<EffectsController>("effects");
		effects.iceBlockPrefab = iceBlock.transform;
		effects.poisonDotSkill = Effect(0.2f, 0.2f);

		ObjectiveManager objectives = Add<ObjectiveManager>("objectives");
		objectives.objectiveDatas = objectiveDatas;
		objectives.audioSource = objectives.gameObject.AddComponent<AudioSource>();
		objectives.successClip = new AudioClip();

		// The categories start before the manager, which then sorts their words.
		Category(SpecialWordDefinition.EffectType.Damage, 1.5f, "fire flame blaze");
		Category(SpecialWordDefinition.EffectType.Nuke, 2, "bomb blast");
		Category(SpecialWordDefinition.EffectType.Lightning, 1.75f, "zap bolt");
		Category(SpecialWordDefinition.EffectType.Score, 1.25f, "star gem");
		Category(SpecialWordDefinition.EffectType.Heal, 1, "heal mend cure");
		Category(SpecialWordDefinition.EffectType.Coin, 1, "coin gold");
		Category(SpecialWordDefinition.EffectType.Shield, 1, "shield guard ward");
		Category(SpecialWordDefinition.EffectType.Ice, 1, "ice frost");
		Category(SpecialWordDefinition.EffectType.Poison, 1, "venom toxin");
		Category(SpecialWordDefinition.EffectType.Misc, 1.5f, "roar dance");
		Add<SpecialWordManager>("special words").words = new List<SpecialWordDefinition>();

		DungeonManager dungeon = Add<DungeonManager>("dungeon");
		dungeon.transform.rotation = Quaternion.Euler(0, -90, 0);
		dungeon.baseMobPrefab = mobPrefab;
		dungeon.spacing = new Vector2(10, 16);
		dungeon.chestDatablock = mobs["Chest"];
		// Endless mode draws from every mob except the chest.
		dungeon.endlessMobs = new[] { "Rat", "Goblin", "Slime", "Spider", "Wolf", "Golem", "Bomber", "Yeti" }.Select(m => mobs[m]).ToList();
		DungeonGenerator generator = Add<DungeonGenerator>("walls");
		generator.wallWidth = 10;
		generator.transform.position = new Vector3(-10, 0, 0);

		Player player = Add<Player>("player");
		player.transform.position = new Vector3(-4, 0, 0);
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		player.moveSpeed = 5;
		player.engageDistance = 4;
		player.gameObject.AddComponent<AudioSource>();
		player.animator = player.gameObject.AddComponent<Animator>();
		player.animator.behaviours.Add(ScriptableObject.CreateInstance<EnterIdleStateBehavior>());
		player.attackMountPoint = player.skillEffectMountPoint = player.spineMountPoint = player.feetMountPoint = Child("mount", player.transform).transform;
		player.weaponMount = Child("weapon mount", player.transform).transform;
		player.shield = Child("shield", player.transform, false);
		Add<ParticleSystem>("sparks", player.shield.transform);
		player.shieldBreak = Child("shield break", player.transform, false);
		player.deathEffect = deathEffect.transform;
		// Three plain and three special attack effects, each a separate asset with its own delays.
		player.attackEffects = new[] { Effect(0.2f, 0.2f), Effect(0.2f, 0.3f), Effect(0.3f, 0.3f) };
		player.specialAttackEffects = new[] { Effect(0.3f, 0.3f), Effect(0.3f, 0.4f), Effect(0.4f, 0.4f) };

		BuildTopBar();
		GameGui gui = Add<GameGui>("gui");
		gui.mobNameText = Add<Text>("mob name", gui.transform);
		gui.mobDescriptionText = Add<Text>("mob description", gui.transform);
		gui.damagePopPrefab = damagePop.transform;
		gui.poisonIndicator = Child("poisoned", gui.transform, false);
		gui.objectiveText = Add<Text>("objective", gui.transform);
		gui.specialWordFlyingText = Add<FlyingText>("power word", gui.transform);
		gui.specialWordFlyingText.text = Add<Text>("text", gui.specialWordFlyingText.transform);
		gui.specialWordFlyingText.icon = Add<Image>("icon", gui.specialWordFlyingText.transform);
		gui.missHelpPanel = Child("miss help", gui.transform, false);
		gui.resultPanel = Child("result", gui.transform, false);
		gui.resultText = Add<Text>("result text", gui.resultPanel.transform);
		// Three stars; ShowResult shows the first stars of them, so a result can award at most
		// three.
		gui.victoryStars = new VictoryStar[3];
		for (int i = 0; i < 3; i++) {
			VictoryStar star = gui.victoryStars[i] = Add<VictoryStar>("star", gui.resultPanel.transform);
			star.gameObject.AddComponent<AudioSource>();
			// The star image starts inactive; Program counts shown stars by whether this object is
			// active.
			star.tweenIn = Child("star image", star.transform, false).AddComponent<uTweenScale>();
		}

		SubmitWordButtons buttons = Add<SubmitWordButtons>("submit buttons");
		buttons.gameObject.AddComponent<CanvasGroup>();
		buttons.tweenIn = buttons.gameObject.AddComponent<uTweenPosition>();
		buttons.submitButton = Add<Button>("submit", buttons.transform);
		buttons.submitButton.image = buttons.submitButton.gameObject.AddComponent<Image>();
		buttons.cancelButton = Add<Button>("cancel", buttons.transform);
		BoardManager board = Add<BoardManager>("board");
		// The board gets the letter table from MakeData and the submit buttons, which it shows and
		// hides as the selection forms a word.
		board.letters = letters;
		board.tilePrefab = tilePrefab;
		board.submitWordButtons = buttons;
		// BoardSpecial sits on the board object because BoardManager fetches it with GetComponent
		// when bombs explode.
		board.gameObject.AddComponent<BoardSpecial>().bombExplosion = Effect(0.2f, 0.2f);
		root.SetActive(true);
	}
}
