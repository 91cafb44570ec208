/*
 * Tracks progress on the current mission's objectives, whose list comes from WeaponManager. Game
 * events enter through DamageDone, WordSpelled, CheckMobKillObjectives and CheckEndGameConditions;
 * each walks the unfinished objectives, tests the event against that objective's type-specific
 * rule and bumps its count. When a count reaches quantityNeeded, the objective plays the success
 * clip and asks the manager whether every objective is done, which then notifies WeaponManager.
 * Display text comes from the ObjectiveData template registered for each type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveManager : Singleton<ObjectiveManager> {

	/// <summary>
	/// Every type used by an objective needs an entry here, since the dictionary indexer in
	/// GetObjectiveData throws KeyNotFoundException on a missing key.
	/// </summary>
	public Dictionary<ObjectiveData.ObjectiveType, ObjectiveData> objectiveDatas;
	public AudioSource audioSource;
	public AudioClip successClip;

	[System.Serializable]
	public class LevelObjective {
		public ObjectiveData.ObjectiveType objectiveType;
		public int quantityNeeded = 1;
		[HideInInspector]
		public int currentQuantity = 0;
		public string strVal;
		public int intVal;
		public SpecialWordDefinition.EffectType effectTypeVal;

		/// <summary>
		/// Exact equality works because callers only increment unfinished objectives, so the count
		/// stops at quantityNeeded.
		/// </summary>
		public bool Completed() {
			return quantityNeeded == currentQuantity;
		}

		public ObjectiveData GetObjectiveData() {
			return Singleton<ObjectiveManager>.Instance.GetObjectiveData(objectiveType);
		}

		/// <summary>
		/// "$" becomes strVal, "#" becomes intVal with group separators (1500 gives 1,500 under an
		/// English culture), and "@" becomes the effect name, prefixed with "a " unless it is Any.
		/// </summary>
		public string IconText() {
			string str = GetObjectiveData().iconTextFormat;
			str = str.Replace("$",strVal);
			str = str.Replace("#",intVal.ToString("N0"));
			string effectStr = effectTypeVal.ToString ();
			if (effectTypeVal != SpecialWordDefinition.EffectType.Any) {
				effectStr = "a " + effectStr;
			}
			str = str.Replace("@",effectStr);
			return str;
		}
		
		/// <summary>
		/// Only SingleDamage reacts to raw damage, passing when damage is at least intVal.
		/// </summary>
		public bool DoesDamageSatisfyRequirements(int damage) { 
			switch (objectiveType) {
			case ObjectiveData.ObjectiveType.SingleDamage:
				return damage >= intVal;
			}
			return false;
		}

		/// <summary>
		/// String matches ignore case; SingleDamage here passes only when the word's score exceeds
		/// intVal, unlike the at-least test on damage. Types without a case, such as OneShot, never
		/// match a word.
		/// </summary>
		public bool DoesWordSatifyRequirements(WordManager.SpelledWord spelledWord) {
			string word = spelledWord.word;

			switch (objectiveType) {
			case ObjectiveData.ObjectiveType.EndLetter:
				return word.EndsWith(strVal,System.StringComparison.InvariantCultureIgnoreCase);
			case ObjectiveData.ObjectiveType.SingleDamage:
				return spelledWord.score > intVal;
			case ObjectiveData.ObjectiveType.Skill:
				// With Any, any special word passes; otherwise its effect type must equal
				// effectTypeVal.
				return effectTypeVal == SpecialWordDefinition.EffectType.Any ?
					spelledWord.specialWord != null : spelledWord.specialWord != null && spelledWord.specialWord.effectType == effectTypeVal;
			case ObjectiveData.ObjectiveType.SpellWord:
				return spelledWord.word.Equals(strVal,System.StringComparison.InvariantCultureIgnoreCase);
			case ObjectiveData.ObjectiveType.StartLetter:
				return word.StartsWith(strVal,System.StringComparison.InvariantCultureIgnoreCase);
			case ObjectiveData.ObjectiveType.UseLetter:
				return word.IndexOf(strVal,System.StringComparison.InvariantCultureIgnoreCase) != -1;
			case ObjectiveData.ObjectiveType.Length:
				return word.Length >= intVal;
			}
			return false;
		}

		/// <summary>
		/// The completion side effects run on the increment that reaches quantityNeeded; later
		/// increments are blocked by the callers' Completed checks.
		/// </summary>
		public void IncreaseQuantity() {
			currentQuantity ++;
			if (Completed()) {
				Singleton<ObjectiveManager>.Instance.audioSource.clip = Singleton<ObjectiveManager>.Instance.successClip;
				Singleton<ObjectiveManager>.Instance.audioSource.Play();
				Singleton<ObjectiveManager>.Instance.CheckForMissionComplete();
			}
		}

		public bool IsEndGameObjectiveMet() {
			switch (objectiveType) {
			case ObjectiveData.ObjectiveType.MinHealthRemaining:
				// Checked at the moment of the call, e.g. health 30 meets intVal 25.
				return Singleton<LevelManager>.Instance.player.Health >= intVal;
			}
			return false;
		}

		public bool MobKillCheck() {
			switch(objectiveType) {
			case ObjectiveData.ObjectiveType.OneShot:
				// Counts only when the current mob is dead and its defendCount is exactly 1.
				return Singleton<BattleController>.Instance.currentMob.IsDead() && Singleton<BattleController>.Instance.currentMob.defendCount == 1;
			}
			return false;
		}

		/// <summary>
		/// Like IconText, but also puts quantityNeeded in "%", leaves "@" without an article, and
		/// picks singular or plural for the bracketed tokens: quantityNeeded 1 gives "word", 3
		/// gives "words".
		/// </summary>
		public string Description() {
			string str = GetObjectiveData().description;
			str = str.Replace("#", intVal.ToString("N0"));
			str = str.Replace("%", quantityNeeded.ToString("N0"));
			str = str.Replace("$", strVal);
			str = str.Replace("@", effectTypeVal.ToString());
			str = str.Replace("[words]", quantityNeeded == 1? "word" : "words");
			str = str.Replace("[enemies]", quantityNeeded == 1? "enemy" : "enemies");
			str = str.Replace("[times]", quantityNeeded == 1? "time" : "times");
			return str;
		}
	}

	public ObjectiveData GetObjectiveData(ObjectiveData.ObjectiveType objectiveType) {
		return objectiveDatas[objectiveType];
	}

	public List<LevelObjective> CurrentObjectives() {
		return Singleton<WeaponManager>.Instance.MissionObjectives();
	}

	public void InitilizeObjectives() {
		Singleton<WeaponManager>.Instance.ResetQuantities();
	}

	public void DamageDone(int damage) {
		// With no next weapon, damage advances no objective.
		if (Singleton<WeaponManager>.Instance.NextWeapon() == null) {
			return;
		}

		foreach (LevelObjective objective in CurrentObjectives()) {
			if (!objective.Completed() && objective.DoesDamageSatisfyRequirements(damage)) {
				objective.IncreaseQuantity();
			}
		}
	}


	/// <summary>
	/// Returns every objective whose count advanced on this word, not only those that reached
	/// quantityNeeded; a null objective list yields an empty result.
	/// </summary>
	public List<LevelObjective> WordSpelled(WordManager.SpelledWord spelledWord) {
		List<LevelObjective> completedObjectives = new List<LevelObjective>();

		if (CurrentObjectives() == null)  {
			return completedObjectives;
		}

		foreach (LevelObjective objective in CurrentObjectives()) {
			if (!objective.Completed() && objective.DoesWordSatifyRequirements(spelledWord)) {
				objective.IncreaseQuantity();
				completedObjectives.Add(objective);
			}
		}

		return completedObjectives;
	}

	public List<LevelObjective> CheckEndGameConditions() {
		List<LevelObjective> completedObjectives = new List<LevelObjective>();
		if (CurrentObjectives() == null) {
			return completedObjectives;
		}

		foreach (LevelObjective objective in CurrentObjectives()) {
			if (!objective.Completed() && objective.IsEndGameObjectiveMet()) {
				objective.IncreaseQuantity();
				completedObjectives.Add(objective);
			}
		}

		return completedObjectives;
	}

	public void CheckForMissionComplete() {
		if (AllObjectivesCompleted()) {
			Singleton<WeaponManager>.Instance.OnMissionComplete();
		}
	}

	/// <summary>
	/// A null list counts as not completed, while an empty list counts as completed.
	/// </summary>
	internal bool AllObjectivesCompleted() {
		if (CurrentObjectives() == null) {
			return false;
		}

		foreach (LevelObjective objective in CurrentObjectives()) {
			if (!objective.Completed()) {
				return false;
			}
		}
		return true;
	}

	internal List<LevelObjective> CheckMobKillObjectives() {
		List<LevelObjective> completedObjectives = new List<LevelObjective>();

		if (CurrentObjectives() == null) {
			return completedObjectives;
		}

		foreach(LevelObjective objective in CurrentObjectives ()) {
			if(!objective.Completed() && objective.MobKillCheck()) {
				objective.IncreaseQuantity();
				completedObjectives.Add(objective);
			}
		}
		return completedObjectives;
	}
}
