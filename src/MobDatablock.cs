/*
 * Per-type mob data; Mob.SetDatablock reads health and clones the render and AI prefabs, and
 * GetAttackDamage scales damage.
 */
using UnityEngine;
using FullInspector;
using Soomla;

public class MobDatablock : Datablock
{
    public GameObject renderPrefab;
    public int damage;
    public int health;
    public BaseAI AI;
    public string description;
    public SkillEffectDatablock attackEffect;
    public Color indicatorColor;
    public AudioClip skillSound;
    public float engageOffset;
}
