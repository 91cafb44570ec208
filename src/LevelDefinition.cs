/*
 * A level asset listing its mob data blocks, a difficulty multiplier and word settings. Its id and
 * index come from the asset name, and its three-star score comes from the mob count and total
 * health. level and worldDefinition are not serialized, so they must be assigned at runtime before
 * GetLevel or CanStart outside the editor.
 */
using UnityEngine;
using System;
using Soomla;
using Soomla.Levelup;
using FullInspector;

public class LevelDefinition : BaseScriptableObject
{
    [NonSerialized, HideInInspector]
    public Level level;
    [NonSerialized, HideInInspector]
    public WorldDefinition worldDefinition;
    public MobDatablock[] mobs;
    public float diffucultyMultiplier = 1.0f;
    public string[] populatedWords;
    public string preventLetters;

    public Level GetLevel()
    {
        return level;
    }

    public string LevelId()
    {
        return name;
    }

    public string LevelIndex()
    {
        // "world_3" gives "3"; with no underscore LastIndexOf returns -1 and the whole name is
        // returned.
        int index = name.LastIndexOf('_');
        return name.Substring(index + 1);
    }

    public int TotalMobHealth()
    {
        int totalHealth = 0;

        foreach(MobDatablock mob in mobs)
        {
            totalHealth += mob.health;
        }

        return totalHealth;
    }

    public int MobCount()
    {
        return mobs.Length;
    }

    public int ThreeStarScore()
    {
        // Example: 3 mobs with 300 total health give 7500 + 6600 + 225 = 14325, then scaled by the
        // multiplier.
        int threeStarScore = 7500 + (MobCount() * 2200);
        threeStarScore += (int)(TotalMobHealth() * 0.75f);
        return (int)(threeStarScore * diffucultyMultiplier);
    }

    internal bool CanStart()
    {
        if (Application.isEditor)
        {
            return true;
        }

        return GetLevel().CanStart();
    }
}
