using System;
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class EffectsController : Singleton<EffectsController> {
	public Transform iceBlockPrefab;
	public SkillEffectDatablock poisonDotSkill;
	
	//Use this for initialization
	void Start () {
 		Singleton<LevelManager>.Instance.AddStateDelegate(LevelManager.State.PostMobAttack,
			MobPostAttackPoison, false);
	}
	
	/// <summary>
	/// Returning false hands the state change to the poison callback, which invokes the next state
	/// delegate itself after the damage lands.
	/// </summary>
	bool MobPostAttackPoison() {
		if (Singleton<BattleController>.Instance.currentMob.poisonDamage > 0 &&
			Singleton<LevelManager>.Instance.IsGameActive() &&
			!Singleton<BattleController>.Instance.currentMob.IsDead()) {
			
			//Poison the mob
			DoPoisonDamage(Singleton<BattleController>.Instance.currentMob);
			
			//Parent PostMobAttack manages state transition
			return false;
		}
		else {
			return true;
		}
	}
	
	public void DoPoisonDamage(BaseCharacter target) {
 		// The 0.4 second wait lets the post attack state settle before the poison effect starts.
 		Singleton<TimerManager>.Instance.AddEvent(0.4f, delegate {
			PlayFx(target, target, poisonDotSkill, target.transform, delegate {
				target.Damage(target.poisonDamage);
				Singleton<GameGui>.Instance.ShowDamagePop(target.transform, target.poisonDamage);
				
				//Advance State so Player Attack can proceed
				Singleton<LevelManager>.Instance.InvokeNextStateChangeDelegate();
			});
		});
	}
	
	public void SpawnIceBlock(BaseCharacter target) {
		Transform iceBlock = PoolManager.Pools["Effects"].Spawn(iceBlockPrefab, target.transform.position, target.transform.rotation);
		
		target.isFrozen = true;
		target.iceBlock = iceBlock;
	}
	
	public void ClearIce(BaseCharacter target) {
		target.isFrozen = false;
		// The ice block reference is left set after despawn, so isFrozen is the only flag to test.
		PoolManager.Pools["Effects"].Despawn(target.iceBlock);
	}
	
	public void PlayFx(BaseCharacter caster, BaseCharacter target, SkillEffectDatablock effect, 
		Transform mount, Action impactCallback, float slowDuration = 0)  {
			
		StartCoroutine(DelayEffect(caster, effect, mount, target, impactCallback, slowDuration));
	}
	
	/// <summary>
	/// Order is begin sound, delay, spawn effect, impact delay, optional slow motion, then
	/// callback; every attack timing depends on this sequence.
	/// </summary>
	IEnumerator DelayEffect(BaseCharacter caster,
		SkillEffectDatablock effect, Transform mountPoint, BaseCharacter target, 
		Action impactCallback, float slowDuration) {
		
		//Play a preparation sound, if there is one, beginning at the beginning
		if (effect.beginAudio) {
			caster.PlayClip(effect.beginAudio);
		}
		
		yield return new WaitForSeconds(effect.delay);
		
		//Play the first effect, if there is one
		if (effect.effectPrefab) {
			// The spawned effect is not tracked here, so the pool or the prefab must handle its
			// own despawn.
			PoolManager.Pools["Effects"].Spawn(effect.effectPrefab, mountPoint.transform.position, mountPoint.transform.rotation);
		}
		
		yield return new WaitForSeconds(effect.additionalImpactDelay);
		
		//We are about to call the callback. Slow down the effects for dramatic effect.
		//This is only required for attacks.
		if (slowDuration > 0) {
			// WaitForSeconds counts scaled time, so at 0.1 speed a slowDuration of 0.1 lasts about
			// a full real second.
			Time.timeScale = 0.1f;
			yield return new WaitForSeconds(slowDuration);
			Time.timeScale = 1;
		}
		
		if (impactCallback != null) {
			impactCallback();
		}	
	}
	
	internal void PlayImpactEffect(BaseCharacter target, SkillEffectDatablock effect) {
		Vector3 position = target.transform.position;
		// Raised slightly so the impact effect does not spawn at the target's feet.
		position.y += 0.2f;
		PoolManager.Pools["Effects"].Spawn(effect.impactEffectPrefab, position, Quaternion.identity);
	}
}
