/*
 * After each attack adds poisonDamage poison to the player if still alive.
 */
using UnityEngine;

public class PoisonAI : BaseAI
{
    public int poisonDamage;

    public override void OnAttackFinished()
    {
        if (!Singleton<LevelManager>.Instance.player.IsDead())
            Singleton<LevelManager>.Instance.player.AddPoison(poisonDamage);
    }
}
