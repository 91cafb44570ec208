/*
 * Fills and toggles the battle HUD's widgets as the battle calls in: mob name and description on
 * engage, cleared on kill; the poison indicator on and off; objective text with current and needed
 * counts; pooled damage pops; and the result panel with its stars. Each method touches only its
 * own widgets, so the calls need no fixed order.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// The battle HUD: the engaged mob, damage pops, poison, mission objectives, power words, the
/// miss help and the level's result.
/// </summary>
public class GameGui : Singleton<GameGui> {
	public Text mobNameText;
	public Text mobDescriptionText;
	public Transform damagePopPrefab;
	public GameObject poisonIndicator;
	public Text objectiveText;
	public FlyingText specialWordFlyingText;
	public GameObject missHelpPanel;
	public GameObject resultPanel;
	public Text resultText;
	public VictoryStar[] victoryStars;

	public void OnMobEngaged(Mob mob) {
		mobNameText.text = mob.GetName();
		mobDescriptionText.text = mob.datablock.description;
	}

	public void OnMobKilled() {
		mobNameText.text = "";
		mobDescriptionText.text = "";
	}

	/// <summary>
	/// A negative amount is a heal.
	/// </summary>
	public void ShowDamagePop(Transform target, int amount) {
		// Pops come from the spawn pool named UI and a timer despawns each one a second later;
		// amount 600 shows "-600" and -250 shows "+250".
		Transform pop = PoolManager.Pools["UI"].Spawn(damagePopPrefab, target.position, Quaternion.identity);
		pop.GetComponent<Text>().text = amount < 0 ? "+" + (-amount) : "-" + amount;
		Singleton<TimerManager>.Instance.AddEvent(1, () => PoolManager.Pools["UI"].Despawn(pop));
	}

	public void OnPoisoned() {
		poisonIndicator.SetActive(true);
	}

	public void OnPoisonCured() {
		poisonIndicator.SetActive(false);
	}

	public void OnObjectiveUpdated(ObjectiveManager.LevelObjective objective) {
		objectiveText.text = objective.Description() + " " + objective.currentQuantity + "/" + objective.quantityNeeded;
	}

	public void ShowMissHelp() {
		missHelpPanel.SetActive(true);
	}

	public void ShowResult(bool won, int score, int stars) {
		resultPanel.SetActive(true);
		resultText.text = (won ? "Victory! Score " : "Defeated. Score ") + score.ToString("N0");
		// stars must not exceed victoryStars' length; the game scene builds three.
		for (int i = 0; i < stars; i++) {
			victoryStars[i].Show();
		}
	}
}
