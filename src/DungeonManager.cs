/*
 * Spawns mobs from data blocks as children of this transform, spaced along x by random gaps, and
 * tracks which one is current. GenerateMobs builds a level's mobs with only the first one active
 * and may swap one of the last two for a chest. OnMobKilled advances mobIndex and activates the
 * next mob, and NextMob returns null once the list runs out. GenerateNextEndlessMob appends one
 * mob at a time, picking later entries as BattleController's kill count grows. Awake records the
 * start x, and DungeonLength measures from it to the end x that GenerateMobs sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonManager : Singleton<DungeonManager>
{
    public GameObject baseMobPrefab;
    public Vector2 spacing;
    [HideInInspector]
    public float dungeonStartPos;
    [HideInInspector]
    public float dungeonEndPos;
    [HideInInspector]
    public int mobIndex;
    public MobDatablock chestDatablock;
    public List<MobDatablock> endlessMobs;
    /// <summary>
    /// Spawned mobs in spawn order; the field mobIndex points at the current one.
    /// </summary>
    List<Mob> mobs = new List<Mob>();

    public List<Mob> Mobs { get { return mobs; } }

    public Mob NextMob()
    {
        if (mobIndex >= mobs.Count)
        {
            return null;
        }

        return mobs[mobIndex];
    }

    public void OnMobKilled()
    {
        mobIndex += 1;

        if (mobIndex < mobs.Count)
        {
            mobs[mobIndex].gameObject.SetActive(true);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        dungeonStartPos = transform.position.x;
    }
	
	void Start () 
    {
        Singleton<ObjectiveManager>.Instance.InitilizeObjectives();
	}

    public void GenerateNextEndlessMob()
    {
        int mobsKilled = Singleton<BattleController>.Instance.mobsKilled;
        // At 10 kills the top is 0.5 and the low is 0.2, so the tier is drawn between them; from
        // 50 kills the low caps at 0.5 and the top at 1.
        float topTierCalculation = Mathf.Clamp01(mobsKilled / 20.0f);
        float lowTierCalculation = Mathf.Clamp(mobsKilled / 50.0f, 0, 0.5f);
        float tierCalculation = Random.Range(lowTierCalculation, topTierCalculation);

        // This local shadows the field, so the current mob is untouched. With 4 entries a tier of
        // 0.6 gives floor(2.4) = 2, and a tier of exactly 1 gives 4, which the check below pulls
        // back to 3.
        int mobIndex = Mathf.FloorToInt(endlessMobs.Count * tierCalculation);
        if (mobIndex == endlessMobs.Count)
        {
            mobIndex = endlessMobs.Count - 1;
        }

        MobDatablock mobDatablock = endlessMobs[mobIndex];
        float xOffsetAmount = Random.Range(spacing.x, spacing.y);

        if (mobs.Count > 0)
        {
            // SpawnMob lays the offset along x from this transform, so the new spawn follows the
            // last mob by the spacing.
            xOffsetAmount += mobs[mobs.Count - 1].transform.position.x - transform.position.x;
        }

        SpawnMob(mobDatablock, xOffsetAmount);
    }

    public void GenerateMobs()
    {
        mobIndex = 0;
        bool chestAllowed = Singleton<LevelManager>.Instance.levelDefinition.mobs.Length > 4;

        float xOffsetAmount = 0.0f;

        for (int i = 0; i < Singleton<LevelManager>.Instance.levelDefinition.mobs.Length; i++)
        {
            xOffsetAmount += Random.Range(spacing.x, spacing.y);
            MobDatablock mobDatablock = Singleton<LevelManager>.Instance.levelDefinition.mobs[i];

            // Only the last two indices qualify, each with a 1 in 12 chance (integer Range
            // excludes 12); clearing chestAllowed caps it at one chest, and only for levels of
            // more than 4 mobs.
            if (chestAllowed && i > Singleton<LevelManager>.Instance.levelDefinition.mobs.Length - 3 && Random.Range(0, 12) == 0)
            {
                mobDatablock = chestDatablock;
                chestAllowed = false;
            }

            Mob mob = SpawnMob(mobDatablock, xOffsetAmount);
            // Later mobs stay hidden until OnMobKilled activates them in turn.
            mob.gameObject.SetActive(i == 0);
        }

        dungeonEndPos = Mobs[Mobs.Count - 1].transform.position.x;
        // The end lies one minimum gap past the last mob in the list.
        dungeonEndPos += spacing.x;
    }

    Mob SpawnMob(MobDatablock mobDatablock, float xOffset)
    {
        Mob mob = GenerateMob(mobDatablock);
        mob.transform.SetParent(transform);
        mob.transform.localRotation = Quaternion.identity;
        // Keeps this transform's y and z, so all mobs share one line.
        mob.transform.position = new Vector3(transform.position.x + xOffset, transform.position.y, transform.position.z);
        Mobs.Add(mob);
        return mob;
    }

    Mob GenerateMob(MobDatablock mobDatablock)
    {
        GameObject mobGameObject = Instantiate(baseMobPrefab) as GameObject;
        Mob mob = mobGameObject.GetComponent<Mob>();
        mob.SetDatablock(mobDatablock);
        return mob;
    }

    public float DungeonLength()
    {
        return dungeonEndPos - dungeonStartPos;
    }
}
