/*
 * Notifies the player each time the animator enters this state, which triggers any pending idle
 * action.
 */
using UnityEngine;

public class EnterIdleStateBehavior : StateMachineBehaviour {
	public Player player;
	
	// Use this for initialization
	void Start () {
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (!player) {
			player = Singleton<LevelManager>.Instance.player;
		}
		 
		player.OnIdle();
	}
}
