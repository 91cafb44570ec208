using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// World configuration.
/// </summary>
public class WorldDefinition : ScriptableObject {
	/// <summary>
	/// Sprite to display in level selection screen.
	/// </summary>
	public Sprite sprite;
	public string displayName;
	/// <summary>
	/// SetPiece is Serializable, so Unity saves this list in the asset and shows it in the
	/// Inspector.
	/// </summary>
	public List<SetPiece> setPieces; 

	/// <summary>
	/// Definition for set pieces comprising the level. This is what the player
	/// runs across between levels.
	/// </summary>
	[System.Serializable]
	public class SetPiece {
		public GameObject prefab;
		public bool allowContiguous;
		public float weight = 1.0f;
	}

	/// <summary>
	/// True to omit from front end.
	/// </summary>
	public bool hidden;

	public string achievementId;
}
