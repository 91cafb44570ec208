using UnityEngine;

/// <summary>
/// Achievement progress, kept in PlayerPrefs under "achievement_" and the id.
/// </summary>
public class AchievementManager : Singleton<AchievementManager> {
	public void Set(string id, int value) {
		PlayerPrefs.SetInt("achievement_" + id, value);
	}

	public void Add(string id, int amount) {
		Set(id, PlayerPrefs.GetInt("achievement_" + id, 0) + amount);
	}
}
