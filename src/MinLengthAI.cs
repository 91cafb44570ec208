/*
 * Mob that absorbs words shorter than minLength: such words deal no damage and spawn a miss effect
 * near the mob.
 */
using UnityEngine;

public class MinLengthAI : BaseAI
{
    public int minLength;
    public ParticleSystem missEffect;

    public override int PlayerDealDamage(WordManager.SpelledWord spelledWord, int damage)
    {
        if (!WillAttackConnect(spelledWord)) {
            OnAbsorbed();
            return 0;
        }
        return base.PlayerDealDamage(spelledWord, damage);
    }

    public override bool WillAttackConnect(WordManager.SpelledWord word)
    {
        return word.word.Length >= minLength;
    }

    void OnAbsorbed()
    {
        // The effect is placed two units along DirectionToCamera and half a unit up, so it shows
        // in front of the mob.
        Vector3 pos = mob.transform.position + Singleton<LevelManager>.Instance.DirectionToCamera() * 2;
        pos.y += 0.5f;
        PathologicalGames.PoolManager.Pools["Effects"].Spawn(missEffect, pos, missEffect.transform.rotation);
        // The miss help is flagged only while the help_miss_shown preference is still 0.
        if (PlayerPrefs.GetInt("help_miss_shown", 0) == 0) {
            Singleton<LevelManager>.Instance.showMissHelp = true;
        }
    }
}
