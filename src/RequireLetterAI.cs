/*
 * Mob that absorbs any word lacking one of requiredLetters: such words deal no damage and spawn a
 * miss effect in front of the mob.
 */
using UnityEngine;

public class RequireLetterAI : BaseAI
{
    public string[] requiredLetters;
    public ParticleSystem missEffect;

    public override int PlayerDealDamage(WordManager.SpelledWord spelledWord, int damage)
    {
        if (!WillAttackConnect(spelledWord)) {
            OnAbsorbed();
            return 0;
        }
        return base.PlayerDealDamage(spelledWord, damage);
    }

    public override bool WillAttackConnect(WordManager.SpelledWord spelledWord)
    {
        // Every entry must appear as a substring; an empty array lets every word hit, and the
        // ordinal check is case-sensitive.
        foreach (string letter in requiredLetters) {
            if (!spelledWord.word.Contains(letter)) {
                return false;
            }
        }
        return true;
    }

    void OnAbsorbed()
    {
        Vector3 pos = mob.transform.position + Singleton<LevelManager>.Instance.DirectionToCamera() * 2;
        pos.y += 0.5f;
        PathologicalGames.PoolManager.Pools["Effects"].Spawn(missEffect, pos, missEffect.transform.rotation);
        // The miss help is flagged only while the help_miss_shown preference is still 0.
        if (PlayerPrefs.GetInt("help_miss_shown", 0) == 0) {
            Singleton<LevelManager>.Instance.showMissHelp = true;
        }
    }
}
