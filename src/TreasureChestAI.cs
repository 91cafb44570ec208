/*
 * When killed, awards coinsToAward coins and plays the coin effect on the chest itself.
 */
using UnityEngine;

public class TreasureChestAI : BaseAI
{
    public SkillEffectDatablock coinsEffect;
    public int coinsToAward = 2;

    public override void OnKilled()
    {
        base.OnKilled();
        Singleton<LevelManager>.Instance.AddCoins(coinsToAward);
        Singleton<EffectsController>.Instance.PlayFx(mob, mob, coinsEffect, mob.spineMountPoint, null);
    }
}
