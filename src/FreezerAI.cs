/*
 * After each attack freezes tilesToFreeze random unfrozen tiles, doing nothing at all if fewer
 * unfrozen tiles remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FreezerAI : BaseAI
{
    public int tilesToFreeze = 1;

    public override void OnAttackFinished()
    {
        var tiles = new List<Tile>(Singleton<BoardManager>.Instance.Tiles().Where((t) => { return !t.IsFrozen(); }));
        if (tiles.Count() < tilesToFreeze){
            return;
        }
        Singleton<SoundManager>.Instance.PlayClip("freeze");
        tiles.Shuffle();

        for (var i = 0; i < tilesToFreeze; i++) {
            FreezeTile(tiles[i]);
        }
    }

    void FreezeTile(Tile tile)
    {
        // Deselect first so the tile is not left selected once frozen.
        if (tile.IsSelected()) {
            Singleton<BoardManager>.Instance.DeselectTile(tile);
        }
        tile.tileIce.Activate();
    }

}
