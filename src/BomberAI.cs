/*
 * Places bombs instead of attacking: after the skill animation and bombCastDelay it arms
 * bombsToPlace random unbombed tiles. The turn ends on its own 2 s timer, whatever the bomb step
 * did.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BomberAI : BaseAI
{
    public int bombsToPlace = 1;
    public int minTurns = 2;
    public int maxTurns = 4;
    public float bombCastDelay = 1.5f;
    public int damage = 2000;

    public override void OnMobTurn()
    {
        mob.PlaySkillAnimation(0);
        Singleton<TimerManager>.Instance.AddEvent(bombCastDelay, () => {
            Singleton<SoundManager>.Instance.PlayClip("bombPlace");
            var tiles = new List<Tile>(Singleton<BoardManager>.Instance.Tiles().Where((t) => { return !t.HasBomb(); }));
            // With fewer free tiles than bombsToPlace, no bomb is placed.
            if (tiles.Count() < bombsToPlace){
                return;
            }

            tiles.Shuffle();

            for (var i = 0; i < bombsToPlace; i++) {
                PlaceBomb(tiles[i]);
            }
        });
        Singleton<TimerManager>.Instance.AddEvent(2.0f, ()=>{
            Singleton<BattleController>.Instance.OnMobAttackFinished();
        });
    }

    void PlaceBomb(Tile tile)
    {
        // The integer Random.Range excludes its maximum, so the +1 makes maxTurns reachable: 2 to
        // 4 inclusive.
        tile.tileBomb.Activate(Random.Range(minTurns, maxTurns+1));
        tile.tileBomb.damage = damage;
    }
}
