/*
 * Lets a mob attack on a timer instead of on its turn: Update fires an attack whenever this mob is
 * current, attackSpeed seconds have passed and the level is waiting for a word.
 */
using UnityEngine;

public class AutoAttackAI : BaseAI
{
    public float attackSpeed;
    float nextAttackTime;

    public override void OnMobTurn()
    {
        // don't attack immediately
        Singleton<BattleController>.Instance.OnMobAttackFinished();
    }

    void Update()
    {
        if (Singleton<BattleController>.Instance.currentMob != mob) {
            return;
        }

        if (Time.time < nextAttackTime) {
            return;
        }

        if (Singleton<LevelManager>.Instance.CurrentState() == LevelManager.State.WaitingForWord) {
            AutoAttack();
        }
    }

    void AutoAttack()
    {
        Singleton<LevelManager>.Instance.SetState(LevelManager.State.MobAttack);
        nextAttackTime = Time.time + attackSpeed;
        DoAttack();
    }

    public override void OnEngagedWithPlayer()
    {
        base.OnEngagedWithPlayer();
        // Engagement starts the clock, so with attackSpeed 3 the first attack can come no sooner
        // than 3 seconds later.
        nextAttackTime = Time.time + attackSpeed;
    }


}
