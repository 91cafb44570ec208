/*
 * Drives the player character. It registers itself with LevelManager in Awake, then runs along the
 * dungeon and engages mobs within range. Attacks, heals and specials are played through
 * EffectsController with callbacks into BattleController. Most actions set the Attacking state
 * before the animation starts. An active shield absorbs exactly one mob hit.
 */
using UnityEngine;
using PathologicalGames;
using System.IO;

public class Player : BaseCharacter, ISaveable {
	public float moveSpeed = 0;
	public Animator animator;
	public float engageDistance; //How close to the player shambling mobs need to be to engage			

	public SkillEffectDatablock[] attackEffects;
	public SkillEffectDatablock[] specialAttackEffects;
	public GameObject shield;
	public GameObject shieldBreak;
	public Transform weaponMount;
	public Transform deathEffect;
	
	bool isMoving;
	System.Action onIdle;
	
	void Awake() {
		// Done in Awake so that other components can reach the player through LevelManager from
		// their own Start.
		Singleton<LevelManager>.Instance.player = this;
	}
	
    // Use this for initialization
    protected override void Start () {
		base.Start();
        EquipWeapon();
		Singleton<LevelManager>.Instance.AddStateDelegate(LevelManager.State.PostAttack,
			OnPostAttack, false);
    }

	/// <summary>
	/// Ticks the player's own poison after each player attack. Returning false defers the state
	/// change until DoPoisonDamage calls InvokeNextStateChangeDelegate once the damage has landed.
	/// </summary>
	bool OnPostAttack() {
		if (poisonDamage > 0 &&
			Singleton<LevelManager>.Instance.IsGameActive() &&
			!IsDead()) {
			
			//Poison the mob
			Singleton<EffectsController>.Instance.DoPoisonDamage(this);
			
			//Parent PostMobAttack manages state transition
			return false;
		}
		else {
			return true;
		}
	}
	
	/// <summary>
	/// Removes whatever is under weaponMount before instantiating the current weapon, then places
	/// it using the item's local scale, offset and rotation.
	/// </summary>
	public void EquipWeapon() {
		ItemDatablock item = Singleton<WeaponManager>.Instance.CurrentWeapon();
		Utils.DeleteChildren(weaponMount);
		
		GameObject weaponObject = Instantiate(item.renderObject) as GameObject;
		weaponObject.transform.SetParent(weaponMount);
		weaponObject.transform.localScale = item.scale;
		weaponObject.transform.localPosition = item.mountOffset;
		weaponObject.transform.localEulerAngles = item.mountRotation;
	}

	protected override void OnKilled() {
		base.OnKilled();
		animator.SetBool("dead", true);
		
		// The Health setter only calls OnKilled outside EndGame, and this check only ends the game
		// once; the death effect follows 0.4 seconds later.
		if (Singleton<LevelManager>.Instance.IsGameActive()) {
			Singleton<LevelManager>.Instance.EndGame();
			
			Singleton<TimerManager>.Instance.AddEvent(0.4f, delegate {
				PoolManager.Pools["Effects"].Spawn(deathEffect, skillEffectMountPoint.position, skillEffectMountPoint.rotation);			
			});
		}
	}
	
	protected override void PlayerDamageAnimation() {
		animator.SetTrigger("hurt");
	}
	
	// Update is called once per frame
	void Update () {
        if (isMoving)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
            
            ScanForEnemy();
        
            // Movement stops once the player reaches the dungeon's end. In endless mode
            // DungeonPosition always returns 0.5, so it never stops here.
            if (DungeonPosition() >= 1.0f)
            {
                EndMoving();
            }
        }
	}
	
	public void ActivateShield() {
		// Particles are cleared and replayed so that a shield re-activated while still visible
		// restarts its effect.
		ParticleSystem[] list = shield.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in list) {
			ps.Clear();
			ps.Play();
		}
		
 		shield.SetActive(true);
	}
	
	public void DeactivateShield() {
		shield.SetActive(false);
		shieldBreak.SetActive(true);
		
		ParticleSystem[] list = shieldBreak.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in list) {
			ps.Clear();
			ps.Play();
		}
		Singleton<SoundManager>.Instance.PlayClip("shield_break");
	}
	
	public bool IsShielded() {
		// Uses activeInHierarchy, so the shield also counts as down if a parent of it is inactive.
		return shield.activeInHierarchy;
	}

	void ScanForEnemy() {
		Mob mob = Singleton<DungeonManager>.Instance.NextMob();
		if(!mob) {
			return;
		}
		
		// Only x distance counts. With engageDistance 2 and an engageOffset of 0.5, a mob 2.5
		// units ahead is engaged.
		float distanceToMob = mob.transform.position.x - this.transform.position.x;
		if (distanceToMob <= engageDistance + mob.datablock.engageOffset) {
			Singleton<LevelManager>.Instance.OnEnemyEncountered(mob);
		}
	}
	
	//Enter Run state
	public void StartMoving() {
		animator.SetFloat("run", 1f);
        isMoving = true;
	}
	
	//Leave Run State
	public void EndMoving() {
		animator.SetFloat("run", 0);
        isMoving = false;
	}
	
	public void DoAttack(int playerAttackDamage) {
		// Picks the effect tier from damage: below 2000 uses 0, 2000 to 2999 uses 1, and 3000 or
		// more uses 2. For example, 2500 selects attackEffects[1], so the array needs at least
		// three entries.
		int attackNumber = 0;
		if (playerAttackDamage >= 3000) {
			attackNumber = 2;
		} else if (playerAttackDamage >= 2000) {
			attackNumber = 1;
		}
		
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
		animator.SetTrigger("attack1");
		PlayAttackFx(Singleton<BattleController>.Instance.currentMob, attackNumber);
	}
	
	public void DoSpecialAttack(int playerAttackDamage) {
		// The special tiers are higher: 3000 selects 1 and 4000 selects 2.
		int attackNumber = 0;
		if (playerAttackDamage >= 4000) {
			attackNumber = 2;
		} else if (playerAttackDamage >= 3000) {
			attackNumber = 1;
		}
		
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
 		animator.SetTrigger("attack2");
		PlaySpecialAttackFx(Singleton<BattleController>.Instance.currentMob, attackNumber);
	}
	
	internal int MobDealDamage(int damage) {
		//Check if we are shielded, and if so, return
		if(IsShielded()) {
			DeactivateShield();
			return 0;
		}
		
		Damage(damage);
		return damage;
	}
	
	public void DoSkillAttack(SkillEffectDatablock effect) {
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
 		animator.SetTrigger("specialAttack1");
		Singleton<EffectsController>.Instance.PlayFx(this, Singleton<BattleController>.Instance.currentMob, effect, skillEffectMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(effect);
			}, 0.1f);
	}
	
	public void PlayAttackFx(BaseCharacter target, int attackNumber) {
		Singleton<EffectsController>.Instance.PlayFx(this, target, attackEffects[attackNumber], attackMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(attackEffects[attackNumber]);
			}, 0.02f);
	}
	
	public void PlaySpecialAttackFx(BaseCharacter target, int attackNumber) {
		Singleton<EffectsController>.Instance.PlayFx(this, target, specialAttackEffects[attackNumber], attackMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(specialAttackEffects[attackNumber]);
			}, 0.1f);
	}

	internal void DoHeal(SkillEffectDatablock effect) {
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
 		animator.SetTrigger("specialAttack1");
		// Played on the player at the feet with no slow-motion; OnPlayerHealFinished continues the
		// round.
		Singleton<EffectsController>.Instance.PlayFx(this, this, effect, feetMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerHealFinished(effect);
			});
	}

	internal void DoFreeze() {
		Mob target = Singleton<BattleController>.Instance.currentMob;
		int attackNumber = 2;
		
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
 		animator.SetTrigger("attack1");
		Singleton<EffectsController>.Instance.PlayFx(this, target, attackEffects[attackNumber], attackMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(attackEffects[attackNumber]);
				// Ice is spawned after the impact handler. That handler clears any ice already on
				// the mob, so reversing the order would remove the new block at once.
				Singleton<EffectsController>.Instance.SpawnIceBlock(target);
			}, 0.02f);
	}
	
	internal void DoCoin(SpecialWordDefinition specialWord) {
		// Grants one coin fewer than the word's letters, for example 4 for a 5-letter word. No
		// callback is given, and the attack is scheduled separately by BattleController.
		Singleton<LevelManager>.Instance.AddCoins(specialWord.word.Length - 1);
		
		//Play effect
		Singleton<EffectsController>.Instance.PlayFx(this, this, specialWord.skillEffect, 
			spineMountPoint, null);
	}

	public void DoPoison(SpecialWordDefinition specialWord, int playerAttackDamage) {
		Mob target = Singleton<BattleController>.Instance.currentMob;
		
		//Do Anim and queue skill effect
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
		animator.SetTrigger("specialAttack1");
		SkillEffectDatablock effect = specialWord.skillEffect; //Poison should just have this
		Singleton<EffectsController>.Instance.PlayFx(this, target, effect, 
			attackMountPoint, delegate {
				//Add Poison Point Damage
				target.poisonDamage += (playerAttackDamage / 3);	
 				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(effect);
			}, 0.02f);
	}
	
	public void OnIdle() {
		// The pending action runs once, 0.3 seconds after the animator reaches idle; clearing it
		// stops later idle entries from repeating it.
		if (onIdle != null) {
			//Wait a small period of time before progressing
			Singleton<TimerManager>.Instance.AddEvent(0.3f, onIdle);
			onIdle = null;
		}
	}

	internal void DoMisc(SpecialWordDefinition specialWord, int playerAttackDamage) {
		// With an animation trigger, the attack waits until that animation returns to idle through
		// OnIdle; without one, it attacks at once.
		if (!string.IsNullOrEmpty(specialWord.animationTrigger)) {
			animator.SetTrigger(specialWord.animationTrigger);
			if (specialWord.soundEffect) {
				this.PlayClip(specialWord.soundEffect);
			}
			
			onIdle = delegate() {
				DoMiscAttack(specialWord);
			};
		} else {
			DoMiscAttack(specialWord);
		}
	}
	
	void DoMiscAttack(SpecialWordDefinition specialWord) {
		Mob target = Singleton<BattleController>.Instance.currentMob;
		int attackNumber = 1;
		
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.Attacking);
		animator.SetTrigger("attack1");
		// The visuals use attackEffects[1], while the impact handler receives the word's
		// skillEffect, so its impact prefab is the one shown on the mob.
		Singleton<EffectsController>.Instance.PlayFx(this, target, attackEffects[attackNumber], attackMountPoint, 
			delegate {
				Singleton<BattleController>.Instance.OnPlayerAttackImpacted(specialWord.skillEffect);
			}, 0.02f);	
	}
	
	public void Load(BinaryReader reader) {
		
	}
	
	public void Save(BinaryWriter writer) {
		
	}

	/// <summary>
	/// Unlike the poison applied by DoPoison, this also notifies the GUI that the player is
	/// poisoned.
	/// </summary>
	public void AddPoison(int amount) {
		this.poisonDamage += amount;
		Singleton<GameGui>.Instance.OnPoisoned();
	}
}
