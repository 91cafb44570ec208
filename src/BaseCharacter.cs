using UnityEngine;
using PathologicalGames;
 
public class BaseCharacter : MonoBehaviour {
	
	//What is our current health?
	protected int currentHealth;
	
	//Have we died? By default, characters are alive.
	private bool isDead = false;
	
	//The audio source we are using for fighting and death and such.
	private AudioSource audioSource;
	
	//Where attacks originate from?
	public Transform attackMountPoint;
	
	//Where the spell effect will eminate from
	public Transform skillEffectMountPoint;
	
	public Transform spineMountPoint;
	
	public Transform feetMountPoint;
	
	[HideInInspector]
	public bool isFrozen = false;
	
	[HideInInspector]
	public Transform iceBlock = null;
	
	[HideInInspector]
	public int poisonDamage = 0;
	
	//Do we have an audio source ready? Do that as we initialize
	protected virtual void Start() {
		audioSource = GetComponent<AudioSource>();
		this.currentHealth = this.maxHealth;
	}
	
	//Default starting health
	public int maxHealth = 10000;
	
	//Character health we can access to modify
	public int Health {
		get {
			return currentHealth;
		}
		set {
			currentHealth = value;
			//Check if current health has fallen to 0. If so, we have died.
			if (currentHealth <= 0 && Singleton<LevelManager>.Instance.CurrentState() != LevelManager.State.EndGame) {
				currentHealth = 0;
				OnKilled();
			}
			
			//Ensure we wont go negative
			if (currentHealth < 0) {
				currentHealth = 0;
			}
			
			//No overheals allowed!
			if (currentHealth > maxHealth) {
				currentHealth = maxHealth;
			}
		}
	}
	
	//What does the Character do when killed?
	protected virtual void OnKilled() {
		isDead = true;	
	}
	
	public void Damage(int amount) {
		Health -= amount;
		
		// Reads the clamped value, so a killing blow plays no hurt animation.
		if (this.Health > 0) {
			PlayerDamageAnimation();
		}
	}
	
	protected virtual void PlayerDamageAnimation() {

	}
	
	public bool IsDead() {
		return isDead;
	}
	
	public virtual string GetName() {
		return string.Empty;
	}
	
	//1.0f meaning the end of the dungeon, and 0.0f the start of the dungeon
	public float DungeonPosition(bool adjustForEngageDistance = false) {
		if(Singleton<LevelManager>.Instance.IsEndless()) {
			// Endless runs have no fixed length, so a constant middle value is returned.
			return 0.5f;
		}
		
		float engageAdjustment = 0;
		if(adjustForEngageDistance) {
			engageAdjustment = -(Singleton<LevelManager>.Instance.player.engageDistance + 
				((Mob)this).datablock.engageOffset);
		}
		
		//need to account for enagagement zone for characters shambling in
		return ((transform.position.x - Singleton<DungeonManager>.Instance.dungeonStartPos + engageAdjustment)
			/ Singleton<DungeonManager>.Instance.DungeonLength());
	}
	
	public void PlayClip(AudioClip beginAudio) {
		audioSource.clip = beginAudio;
		audioSource.Play();
	}
}
