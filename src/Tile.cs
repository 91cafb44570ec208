using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A letter tile on the board. Its bomb and ice are child objects, active while they are on.
/// </summary>
public class Tile : MonoBehaviour {
	public Text letterText;
	public TileBomb tileBomb;
	public TileIce tileIce;
	[HideInInspector]
	public LetterDefinition letterDefinition;

	public void SetLetter(LetterDefinition letter) {
		letterDefinition = letter;
		letterText.text = letter.letter.ToUpper();
	}

	public bool HasBomb() {
		return tileBomb.gameObject.activeSelf;
	}

	public bool IsFrozen() {
		return tileIce.gameObject.activeSelf;
	}

	public bool IsSelected() {
		return Singleton<BoardManager>.Instance.SelectedTiles().Contains(this);
	}

	/// <summary>
	/// The tile's button calls this.
	/// </summary>
	public void OnClick() {
		Singleton<BoardManager>.Instance.TileClicked(this);
	}
}
