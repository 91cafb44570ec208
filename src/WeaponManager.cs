using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapons in unlock order. Completing the current weapon's mission makes the next one
/// current; the index is kept in PlayerPrefs.
/// </summary>
public class WeaponManager : Singleton<WeaponManager> {
	[System.Serializable]
	public class Weapon {
		public ItemDatablock item;
		/// <summary>
		/// Percent added to the damage of every word.
		/// </summary>
		public int damageBonus;
		/// <summary>
		/// Objectives that unlock the next weapon.
		/// </summary>
		public List<ObjectiveManager.LevelObjective> mission;
	}

	public List<Weapon> weapons;

	int CurrentIndex() {
		return PlayerPrefs.GetInt("CurrentWeapon", 0);
	}

	public ItemDatablock CurrentWeapon() {
		return weapons[CurrentIndex()].item;
	}

	public ItemDatablock NextWeapon() {
		int next = CurrentIndex() + 1;
		return next < weapons.Count ? weapons[next].item : null;
	}

	public int WeaponDamageBonus(ItemDatablock item) {
		return weapons.Find(w => w.item == item).damageBonus;
	}

	public List<ObjectiveManager.LevelObjective> MissionObjectives() {
		return NextWeapon() == null ? null : weapons[CurrentIndex()].mission;
	}

	public void ResetQuantities() {
		foreach (Weapon weapon in weapons) {
			foreach (ObjectiveManager.LevelObjective objective in weapon.mission) {
				objective.currentQuantity = 0;
			}
		}
	}

	public void OnMissionComplete() {
		PlayerPrefs.SetInt("CurrentWeapon", CurrentIndex() + 1);
	}
}
