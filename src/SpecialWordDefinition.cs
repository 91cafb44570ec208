/*
 * Serializable description of one power word. Its unlock flag and use count are kept in
 * PlayerPrefs under keys built from the word text. Its effect type is hidden in the inspector
 * because SpecialWordManager overwrites it with the owning category's type.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialWordDefinition {
    public enum EffectType {
        Damage,
        Heal,
        Nuke,
        Item,
        Any,
        Coin,
        Shield,
        Ice,
        Lightning,
        Score,
        Misc,
        Poison
    }

    public string word;

    [HideInInspector]
    public EffectType effectType;

    public AudioClip soundEffect;
    public string animationTrigger = string.Empty;
    public SkillEffectDatablock skillEffect;

    public bool IsUnlocked() {
        // Words shorter than five letters are always unlocked. Longer ones need either their saved
        // flag or a positive balance of the unlock-words store item.
        return word.Length < 5 || PlayerPrefs.GetInt("WordUnlocked_" + word, 0) == 1 ||
               Soomla.Store.StoreInventory.GetItemBalance(SoomlaAssets.ITEM_UNLOCK_WORDS_ITEM_ID) > 0;
    }

    public void Unlock() {
        PlayerPrefs.SetInt("WordUnlocked_" + word, 1);
    }

    public int TimesUsed() {
        return PlayerPrefs.GetInt("WordTimesUsed_" + word, 0);
    }

    public void OnUsed() {
        // Only on the first use: raises the unique-word counter and adds one to both power-word
        // achievements.
        if(TimesUsed() == 0) {
            PlayerPrefs.SetInt("UniquePowerWordsUsed", PlayerPrefs.GetInt("UniquePowerWordsUsed", 0) + 1);
            Singleton<AchievementManager>.Instance.Add("ACHIEVEMENT_ID_POWER_WORDS_50", 1);
            Singleton<AchievementManager>.Instance.Add("ACHIEVEMENT_ID_POWER_WORDS_150", 1);
        }

        PlayerPrefs.SetInt("WordTimesUsed_" + word, TimesUsed() + 1);
    }
}
