/*
 * Turns a spelled word into one round of combat against the single engaged mob. WordSpelled
 * computes the player's damage and picks which Player action to run. The effect callbacks come
 * back through OnPlayerAttackImpacted or OnPlayerHealFinished, and the mob's hit lands in
 * OnMobAttackImpacted. The handlers registered for the PostAttack and PostMobAttack states decide
 * whether the mob counterattacks, dies or hands the turn back to the player. playerAttackDamage is
 * shared by every step of a round, so it must be set by WordSpelled before any of them run.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleController : Singleton<BattleController> {

	/// <summary>
	/// Set by EngageMob and cleared to null by the delayed OnMobKilled step, so handlers that read
	/// it must only run while a battle is active.
	/// </summary>
	public Mob currentMob; //Right now we only allow one mob to be in battle at a time
	
	public int mobsKilled = 0;
	/// <summary>
	/// Written by WordSpelled and read later by the delayed delegates and impact handlers, which
	/// see whatever value the field holds when they actually fire.
	/// </summary>
	int playerAttackDamage;
	
	// Use this for initialization
	void Start () {
		Singleton<LevelManager>.Instance.AddStateDelegate(LevelManager.State.PostAttack, 
			EndPostAttack, true);
		Singleton<LevelManager>.Instance.AddStateDelegate(LevelManager.State.PostMobAttack, 
			EndMobPostAttack, true);
	}
	
	/// <summary>
	/// Runs when the state becomes PostAttack, which OnPlayerAttackImpacted schedules 0.2 seconds
	/// after each player hit. It returns true in every branch.
	/// </summary>
	bool EndPostAttack() {
		if (Singleton<LevelManager>.Instance.player.IsDead()) {
			//Player is dead, nothing to do now. End Game
			return true;
		}
		
		if (currentMob.IsDead()) {
			OnMobKilled();
		} else {
			//Counter attack
			currentMob.Attack();
		}
		
		return true;
	}
	
	public void EngageMob(Mob mob) {
		currentMob = mob;
		
		currentMob.AI.OnEngagedWithPlayer();
		Singleton<GameGui>.Instance.OnMobEngaged(mob);
	}
	
	/// <summary>
	/// Damage is the word score times the word's multiplier, then raised by the weapon bonus as a
	/// percentage, truncated after each step. For example, score 1000 with multiplier 1.5 gives
	/// 1500, and a bonus of 20 gives 1500 * 1.2 = 1800.
	/// </summary>
	public void WordSpelled() {
 		int wordScore = Singleton<LevelManager>.Instance.CurrentWordScore();
		playerAttackDamage = (int) (wordScore * Singleton<LevelManager>.Instance.SpelledWord.DamageMultiplier());

		//Add in weapon damage here	
		playerAttackDamage = (int)(playerAttackDamage * (1 + Singleton<WeaponManager>.Instance.WeaponDamageBonus(Singleton<WeaponManager>.Instance.CurrentWeapon()) / 100.0f));
 
		//Start Skill Effect asynchronously
		//Player effect, then mob effect, then continue, then the damage pops
		Singleton<TimerManager>.Instance.AddEvent(0.1f, delegate {
			// Specials first trigger their own effect, then wait this long before the player
			// action starts, so the special's presentation plays out first. A plain word attacks
			// with no further delay.
			float attackWait = 1.3f;
			
			//Check Specials
			SpecialWordDefinition specialWord = Singleton<LevelManager>.Instance.SpelledWord.specialWord;
			if (specialWord != null) {
				Singleton<SpecialWordManager>.Instance.OnSpecialWordFound(specialWord);
				
				if (specialWord.effectType == SpecialWordDefinition.EffectType.Damage) {
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoSpecialAttack(playerAttackDamage);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Nuke ||
					specialWord.effectType == SpecialWordDefinition.EffectType.Lightning  ||
					specialWord.effectType == SpecialWordDefinition.EffectType.Score) {
						
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
						Singleton<LevelManager>.Instance.player.DoSkillAttack(specialWord.skillEffect);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Heal) {
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoHeal(specialWord.skillEffect);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Coin) {
					// Coins and the shield are granted at once; only the normal attack that
					// follows waits for attackWait.
					Singleton<LevelManager>.Instance.player.DoCoin(specialWord);
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoAttack(playerAttackDamage);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Shield) {
					Singleton<LevelManager>.Instance.player.ActivateShield();
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoAttack(playerAttackDamage);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Ice) {
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoFreeze();
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Poison) {
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoPoison(specialWord, playerAttackDamage);
					});
				} else if (specialWord.effectType == SpecialWordDefinition.EffectType.Misc) {
					Singleton<TimerManager>.Instance.AddEvent(attackWait, delegate {
 						Singleton<LevelManager>.Instance.player.DoMisc(specialWord, playerAttackDamage);
					});
				}
			} else {
				Singleton<LevelManager>.Instance.player.DoAttack(playerAttackDamage);
			}
		});
	}
	
	/// <summary>
	/// Clearing ice happens on every impact, even when no damage was done. Then the state moves to
	/// PostAttack after 0.2 seconds, which runs EndPostAttack.
	/// </summary>
	public void OnPlayerAttackImpacted(SkillEffectDatablock effect) {
		currentMob.defendCount++;
		int damageDone = currentMob.AI.PlayerDealDamage(Singleton<LevelManager>.Instance.SpelledWord, playerAttackDamage);
			
		if (damageDone > 0) {
			Singleton<GameGui>.Instance.ShowDamagePop(currentMob.transform, damageDone);
			Singleton<EffectsController>.Instance.PlayImpactEffect(currentMob, effect);
		
			//Achievements Tracking
			if (damageDone >= 3000) {
				Singleton<AchievementManager>.Instance.Set("YOUR_ACHIEVEMENT_ID_1", 1);
			}
			
			if (damageDone >= 4000) {
				Singleton<AchievementManager>.Instance.Set("YOUR_ACHIEVEMENT_ID_2", 1);
			}
			if (damageDone >= 5000) {
				Singleton<AchievementManager>.Instance.Set("YOUR_ACHIEVEMENT_ID_3", 1);
			}
			if (damageDone >= 6000) {
				Singleton<AchievementManager>.Instance.Set("YOUR_ACHIEVEMENT_ID_4", 1);
			}
			if (damageDone >= 7000) {
				Singleton<AchievementManager>.Instance.Set("YOUR_ACHIEVEMENT_ID_5", 1);
			}

			Singleton<ObjectiveManager>.Instance.DamageDone(damageDone);
		}
		
		if (currentMob.isFrozen) {
			Singleton<EffectsController>.Instance.ClearIce(currentMob);	
		}
		
		//Advance State
		Singleton<TimerManager>.Instance.AddEvent(0.2f, delegate {
			Singleton<LevelManager>.Instance.SetState(LevelManager.State.PostAttack);
		});
	}
	
	public void OnPlayerHealFinished(SkillEffectDatablock effect) {
		// Heals a tenth of the attack damage, for example 1800 → 180. Integer division means
		// damage under 10 heals nothing and skips the pop and the poison cure.
		int healAmount = playerAttackDamage / 10;
		
		if (healAmount > 0) {
			Singleton<LevelManager>.Instance.player.Health += healAmount;
			// The pop is given a negative amount to mark it as healing. The Health setter caps the
			// result at maxHealth.
			Singleton<GameGui>.Instance.ShowDamagePop(Singleton<LevelManager>.Instance.player.transform, -healAmount);
			
			//Cure Poison
			if (Singleton<LevelManager>.Instance.player.poisonDamage > 0) {
				Singleton<LevelManager>.Instance.player.poisonDamage = 0;
				Singleton<GameGui>.Instance.OnPoisonCured();
			}
			
			if (effect.impactEffectPrefab) {
				Singleton<EffectsController>.Instance.PlayImpactEffect(Singleton<LevelManager>.Instance.player, effect);
			}
		}
		
		//Restore combat
		Singleton<TimerManager>.Instance.AddEvent(1.5f, delegate {	//Give Some extra time for the flourish to finish
			Singleton<LevelManager>.Instance.player.DoAttack(playerAttackDamage);
		});
	}
	
	/// <summary>
	/// MobDealDamage returns 0 when the shield absorbed the hit, so no pop or impact effect is
	/// shown then. This method does not advance state; OnMobAttackFinished does.
	/// </summary>
	public void OnMobAttackImpacted(SkillEffectDatablock effect, int damage) {
		int damageDone = Singleton<LevelManager>.Instance.player.MobDealDamage(damage);
		
		//Do not display pops for player shielding
		if (damageDone > 0) {
			Singleton<GameGui>.Instance.ShowDamagePop(Singleton<LevelManager>.Instance.player.transform, damage);
			
			if (effect.impactEffectPrefab) {
				Singleton<EffectsController>.Instance.PlayImpactEffect(Singleton<LevelManager>.Instance.player, effect);
			}
		}
	}
	
	/// <summary>
	/// Runs on PostMobAttack. The player's death is checked before the mob's, so a round in which
	/// both die ends the game.
	/// </summary>
	bool EndMobPostAttack() {
		if (Singleton<LevelManager>.Instance.player.IsDead()) {
			//Player is dead, nothing to do now. End Game
			Singleton<LevelManager>.Instance.EndGame();
		}
		else if (currentMob.IsDead()) {
			OnMobKilled();
		} else {
			Singleton<LevelManager>.Instance.OnPlayerTurn();
		}
		
		return true;
	}
	
	public void OnMobAttackFinished() {
		currentMob.AI.OnAttackFinished();
		Singleton<LevelManager>.Instance.SetState(LevelManager.State.PostMobAttack);
	}
	
	/// <summary>
	/// mobsKilled rises at once, while objectives, dungeon and GUI updates wait 1.2 seconds.
	/// currentMob stays set until ContinueDungeon is called.
	/// </summary>
	public void OnMobKilled() {
		mobsKilled++;
		
		//Add a delay after mob is killed
		Singleton<TimerManager>.Instance.AddEvent(1.2f, delegate {
			//Mob objectives
			UpdateMobKillObjectives();
			
			//Update Dungeons
			Singleton<DungeonManager>.Instance.OnMobKilled();
			Singleton<GameGui>.Instance.OnMobKilled();
			
			//Move forward again, then end the battle sequence
			currentMob = null;
			Singleton<LevelManager>.Instance.ContinueDungeon();
		});
	}
	
	void UpdateMobKillObjectives() {
		List<ObjectiveManager.LevelObjective> rewards = Singleton<ObjectiveManager>.Instance.CheckMobKillObjectives();
		if (rewards.Count > 0) {
			foreach(ObjectiveManager.LevelObjective objective in rewards) {
				Singleton<GameGui>.Instance.OnObjectiveUpdated(objective);
			}
		}
	}
}
