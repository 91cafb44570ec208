/*
 * Singleton registry of all power words and their categories. Each SpecialWordCategory passes
 * itself to AddSpecialWords, which stamps the category's effect type and default skill effect onto
 * its words and drops duplicates. The manager's own Start lowercases every word and sorts the list
 * longest first. Unlocks and uses go through UnlockWord and OnWordUsed, which raise OnWordUpdated
 * so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpecialWordManager : Singleton<SpecialWordManager> {
    [HideInInspector]
    public List<SpecialWordDefinition> words;
    private Dictionary<SpecialWordDefinition.EffectType, SpecialWordCategory> categories = new Dictionary<SpecialWordDefinition.EffectType, SpecialWordCategory>();
    public Action<SpecialWordDefinition> OnWordUpdated;

    private void Start() {
        InitilizeSpecialWords();
    }

    [ContextMenu("Migrate")]
    void Migrate() {

    }

    private void InitilizeSpecialWords() {
        foreach(SpecialWordDefinition word in words) {
            word.word = word.word.ToLower();
        }

        // Sorting longest first makes prefix lookup prefer the longer word: with "fire" and
        // "fireball" registered, "fireballs" matches "fireball".
        words = words.OrderByDescending(s => s.word.Length).ToList();
    }

    public SpecialWordDefinition GetSpecialWordDefinition(string word, bool allowVariations) {
        word = word.ToLower();

        if(allowVariations) {
            // Variation mode accepts any input that begins with a known word, such as a plural,
            // and the sort order decides which word wins.
            return words.FirstOrDefault(s => word.StartsWith(s.word));
        }

        return words.FirstOrDefault(s => s.word == word);
    }

    public void OnSpecialWordFound(SpecialWordDefinition specialWord) {
        Singleton<GameGui>.Instance.specialWordFlyingText.Show(specialWord.word + "!",
            Instance.GetCategoryIcon(specialWord.effectType));
    }

    public Sprite GetCategoryIcon(SpecialWordDefinition.EffectType type) {
        return categories[type].icon;
    }

    public string GetCategoryName(SpecialWordDefinition.EffectType type) {
        return categories[type].DisplayName();
    }

    public int CostToUnlockWord(SpecialWordDefinition specialWordDefinition) {
        // The cost grows with word length, so a six-letter word costs 3.
        return specialWordDefinition.word.Length - 3;
    }

    public void UnlockWord(SpecialWordDefinition specialWordDefinition) {
        // Words that are already unlocked, including every short word, raise no event here.
        if(specialWordDefinition.IsUnlocked())
            return;

        specialWordDefinition.Unlock();

        if(OnWordUpdated != null) {
            OnWordUpdated(specialWordDefinition);
        }
    }

    public void AddSpecialWords(SpecialWordCategory specialWordCategory) {
        if(words == null) {
            words = new List<SpecialWordDefinition>();
        }

        if(!specialWordCategory.supplimental) {
            // Supplemental categories add words without replacing the entry used for icon, name
            // and damage bonus lookups.
            categories[specialWordCategory.category] = specialWordCategory;
        }

        foreach(SpecialWordDefinition word in specialWordCategory.specialWords) {
            // Duplicates are matched by exact text, so the first registration wins and later ones
            // are logged and dropped.
            if(words.Any(w => w.word == word.word)) {
                Debug.LogError("Duplicate special word: " + word);
                continue;
            }

            if(word.skillEffect == null) {
                word.skillEffect = specialWordCategory.skillEffect;
            }

            word.effectType = specialWordCategory.category;

            words.Add(word);
        }
    }

    internal float DamageBonus(SpecialWordDefinition.EffectType effectType) {
        return categories[effectType].damageBonus;
    }

    internal void OnWordUsed(SpecialWordDefinition specialWordDefinition) {
        // The word is unlocked first, so OnWordUpdated can fire twice: once for the unlock and
        // once for the new use count.
        UnlockWord(specialWordDefinition);

        specialWordDefinition.OnUsed();

        if(OnWordUpdated != null) {
            OnWordUpdated(specialWordDefinition);
        }
    }
}
