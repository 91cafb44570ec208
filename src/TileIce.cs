using UnityEngine;

/// <summary>
/// Ice over a tile: while active the tile cannot be selected.
/// </summary>
public class TileIce : MonoBehaviour {
	public void Activate() {
		gameObject.SetActive(true);
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}
}
