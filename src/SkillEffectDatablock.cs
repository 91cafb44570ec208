/*
 * Timing, prefabs and starting sound that EffectsController plays for one skill effect.
 */
using UnityEngine;
using PathologicalGames;

public class SkillEffectDatablock : Datablock {
	public GameObject effectPrefab;
	public GameObject impactEffectPrefab;
	public float delay = 0;
	public float additionalImpactDelay = 0;
	public AudioClip beginAudio;
}
