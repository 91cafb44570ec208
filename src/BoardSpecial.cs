/*
 * Detonates bombed tiles one after another. Each tile gets a timed event that plays the explosion
 * on the player, then on impact damages the player by that tile's bomb damage and removes and
 * refills the tile. A final event after the last one reports to the board.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardSpecial : MonoBehaviour
{
    public SkillEffectDatablock bombExplosion;
    BoardManager board;

    void Start()
    {
        board = GetComponent<BoardManager>();
    }

    public void ExplodeTiles(List<Tile> tiles)
    {
        // we need some delay between each explosion
        var t = 0.5f;

        foreach (var tile in tiles) {
            Singleton<TimerManager>.Instance.AddEvent(t, () => {
                Singleton<EffectsController>.Instance.PlayFx(
                    Singleton<LevelManager>.Instance.player, Singleton<LevelManager>.Instance.player, bombExplosion,
                    Singleton<LevelManager>.Instance.player.spineMountPoint,
                    () => {
                        DamagePlayer(bombExplosion, tile.tileBomb.damage);
                        board.RemoveTile(tile, BoardManager.RemoveEffect.None);
                        board.ShiftAndReplenish();
                    });
            });
            // Events are one second apart: three tiles fire at 0.5, 1.5 and 2.5 s, and
            // OnTilesExploded is scheduled at 3.5 s.
            t += 1;
        }

        Singleton<TimerManager>.Instance.AddEvent(t, () => {
            board.OnTilesExploded();
        });
    }

    void DamagePlayer(SkillEffectDatablock effect, int dmg){
        Singleton<BattleController>.Instance.OnMobAttackImpacted(effect, dmg);
    }
}
