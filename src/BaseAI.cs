/*
 * Base mob behaviour that subclasses override. On its turn a mob plays its attack animation and
 * sound, then its attack effect travels to the player; on impact BattleController applies the
 * damage and ends the attack. Player-side hooks default to doing nothing, letting every word hit
 * and passing damage straight to the mob.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseAI : MonoBehaviour 
{
    public List<SkillEffectDatablock> skills;
    [HideInInspector]
    public Mob mob;

    public virtual void OnMobTurn()
    {
        DoAttack();
    }

    protected virtual void DoAttack()
    {
        mob.renderObjectDefinition.PlayAttackAnimation();

        // Damage is read before the effect plays, so the impact callback applies this captured
        // value.
        var damage = mob.GetAttackDamage();

        mob.PlayClip(mob.renderObjectDefinition.attackSounds);

        Singleton<EffectsController>.Instance.PlayFx(mob, Singleton<LevelManager>.Instance.player, mob.datablock.attackEffect, mob.skillEffectMountPoint,
            () => {
                Singleton<BattleController>.Instance.OnMobAttackImpacted(mob.datablock.attackEffect, damage);
                Singleton<BattleController>.Instance.OnMobAttackFinished();
            });
    }

    // Player things
    public virtual void OnPlayerTurn()
    {
    }

    // returns damage dealt
    public virtual int PlayerDealDamage(WordManager.SpelledWord word, int damage)
    {
        mob.Damage(damage);
        return damage;
    }

    public virtual void OnKilled()
    {
    }

    public virtual void OnAttackFinished()
    {
    }

    public virtual void OnEngagedWithPlayer()
    {
    }

    public virtual bool WillAttackConnect(WordManager.SpelledWord word)
    {
        return true;
    }
}
