/*
 * Scene component that groups power words under one effect category with an icon, name, damage
 * bonus and default skill effect, and registers them with SpecialWordManager on Start.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

public class SpecialWordCategory : BaseBehavior {
    public SpecialWordDefinition.EffectType category;
    public Sprite icon;
    public string displayName = string.Empty;
    public float damageBonus = 1.0f;
    public SkillEffectDatablock skillEffect;
    public List<SpecialWordDefinition> specialWords;
    public bool supplimental = false;

    private void Start() {
        Singleton<SpecialWordManager>.Instance.AddSpecialWords(this);
    }

    public string DisplayName() {
        // An empty name falls back to the enum member's name, such as Lightning.
        if(displayName == string.Empty) {
            return category.ToString();
        }

        return displayName;
    }
}
