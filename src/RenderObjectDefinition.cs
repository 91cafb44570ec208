using UnityEngine;

/// <summary>
/// A mob's model: where its spine is, its sounds and the animations it plays.
/// </summary>
public class RenderObjectDefinition : MonoBehaviour {
	public Transform spine;
	public Animator animator;
	public AudioClip attackSounds;
	public AudioClip dieSounds;
	public AudioClip hurtSounds;

	public void PlayAttackAnimation() {
		animator.SetTrigger("attack");
	}

	public void PlayDeathAnimation() {
		animator.SetTrigger("die");
	}

	public void PlayHitAnimation() {
		animator.SetTrigger("hit");
	}

	public void PlaySkillAnimation(int number) {
		animator.SetTrigger("skill" + number);
	}
}
