using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The letter board: lays lettered tiles, keeps the player's selection in order, removes used
/// tiles and refills the board, and counts bombs down each player turn. BoardSpecial sits on
/// the same object.
/// </summary>
public class BoardManager : Singleton<BoardManager> {
	public enum RemoveEffect { None }

	public List<LetterDefinition> letters;
	public Tile tilePrefab;
	public int tileCount = 16;
	public SubmitWordButtons submitWordButtons;

	List<Tile> tiles = new List<Tile>();
	List<Tile> selectedTiles = new List<Tile>();
	List<Tile> removedTiles = new List<Tile>();

	void Start() {
		LevelDefinition levelDefinition = Singleton<LevelManager>.Instance.levelDefinition;
		// The letters of the populated words are laid first, in order.
		string populated = levelDefinition.populatedWords == null ? "" : string.Concat(levelDefinition.populatedWords);
		for (int i = 0; i < tileCount; i++) {
			Tile tile = (Tile)Instantiate(tilePrefab);
			tile.transform.SetParent(transform);
			tile.SetLetter(i < populated.Length ? Letter(populated[i]) : RandomLetter());
			tiles.Add(tile);
		}
	}

	LetterDefinition Letter(char letter) {
		return letters.First(l => string.Equals(l.letter, letter.ToString(), StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Picks by distibutionWeight among the letters the level allows that are not yet on the
	/// board maxTiles times.
	/// </summary>
	LetterDefinition RandomLetter() {
		string preventLetters = Singleton<LevelManager>.Instance.levelDefinition.preventLetters ?? "";
		List<LetterDefinition> choices = letters.Where(l =>
			preventLetters.IndexOf(l.letter, StringComparison.OrdinalIgnoreCase) < 0 &&
			tiles.Count(t => t.letterDefinition == l) < l.maxTiles).ToList();
		float roll = UnityEngine.Random.Range(0, choices.Sum(l => l.distibutionWeight));
		foreach (LetterDefinition letter in choices) {
			if (roll < letter.distibutionWeight) {
				return letter;
			}
			roll -= letter.distibutionWeight;
		}
		return choices.Last(l => l.distibutionWeight > 0);
	}

	public List<Tile> Tiles() {
		return tiles;
	}

	public List<Tile> SelectedTiles() {
		return selectedTiles;
	}

	public string SelectedWord() {
		return string.Concat(selectedTiles.Select(t => t.letterDefinition.letter)).ToLower();
	}

	/// <summary>
	/// A click selects the tile or, when selected, deselects it; a frozen tile ignores clicks.
	/// </summary>
	public void TileClicked(Tile tile) {
		if (tile.IsFrozen()) {
			return;
		}
		if (tile.IsSelected()) {
			DeselectTile(tile);
			return;
		}
		selectedTiles.Add(tile);
		UpdateSubmitButtons();
	}

	public void DeselectTile(Tile tile) {
		selectedTiles.Remove(tile);
		UpdateSubmitButtons();
	}

	/// <summary>
	/// The submit buttons show while the selection spells a word.
	/// </summary>
	void UpdateSubmitButtons() {
		bool isWord = Singleton<WordManager>.Instance.IsWord(SelectedWord());
		if (isWord && !submitWordButtons.shown) {
			submitWordButtons.Show();
		} else if (!isWord && submitWordButtons.shown) {
			submitWordButtons.Hide();
		}
	}

	/// <summary>
	/// Takes the tile off the board, with its bomb and ice, until ShiftAndReplenish.
	/// </summary>
	public void RemoveTile(Tile tile, RemoveEffect effect) {
		DeselectTile(tile);
		tile.tileBomb.Deactivate();
		tile.tileIce.Deactivate();
		tiles.Remove(tile);
		removedTiles.Add(tile);
		tile.gameObject.SetActive(false);
	}

	/// <summary>
	/// The remaining tiles close up and the removed ones come back at the end with new letters.
	/// </summary>
	public void ShiftAndReplenish() {
		foreach (Tile tile in removedTiles) {
			tile.SetLetter(RandomLetter());
			tiles.Add(tile);
			tile.gameObject.SetActive(true);
		}
		removedTiles.Clear();
	}

	/// <summary>
	/// Replaces the tiles of the spelled word; the ice on the board melts.
	/// </summary>
	public void OnWordSpelled() {
		foreach (Tile tile in selectedTiles.ToList()) {
			RemoveTile(tile, RemoveEffect.None);
		}
		ShiftAndReplenish();
		foreach (Tile tile in tiles) {
			tile.tileIce.Deactivate();
		}
	}

	/// <summary>
	/// Counts every bomb down; bombs at zero explode before the player's turn goes on.
	/// </summary>
	public void OnPlayerTurn() {
		List<Tile> exploding = new List<Tile>();
		foreach (Tile tile in tiles.Where(t => t.HasBomb())) {
			tile.tileBomb.ReduceTurnsRemaining();
			if (tile.tileBomb.turnsRemaining <= 0) {
				exploding.Add(tile);
			}
		}
		if (exploding.Count > 0) {
			GetComponent<BoardSpecial>().ExplodeTiles(exploding);
		} else {
			OnTilesExploded();
		}
	}

	public void OnTilesExploded() {
		if (Singleton<LevelManager>.Instance.IsGameActive()) {
			Singleton<LevelManager>.Instance.SetState(LevelManager.State.WaitingForWord);
		}
	}
}
