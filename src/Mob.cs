/*
 * A mob character built from a MobDatablock, whose render prefab and AI object are cloned as
 * children, with the AI linked back to this mob. Attack sets LevelManager to MobAttack and runs
 * the AI's turn after a one-second timer, or skips to PostMobAttack when frozen. On death it plays
 * the death animation and sound, notifies the AI, adds to three achievement counters, clears any
 * ice and schedules its own destruction ten seconds later.
 */
using UnityEngine;

public class Mob : BaseCharacter
{
    public MobDatablock datablock;
    GameObject renderPrefab;
    public RenderObjectDefinition renderObjectDefinition;

    public BaseAI AI;

    public int defendCount;

    protected override void OnKilled()
    {
        base.OnKilled();

        renderObjectDefinition.PlayDeathAnimation();
        PlayClip(renderObjectDefinition.dieSounds);
        AI.OnKilled();

        Singleton<AchievementManager>.Instance.Add("ACHIEVEMENT_ID_1", 1);
        Singleton<AchievementManager>.Instance.Add("ACHIEVEMENT_ID_2", 1);
        Singleton<AchievementManager>.Instance.Add("ACHIEVEMENT_ID_3", 1);

        if(isFrozen) {
            Singleton<EffectsController>.Instance.ClearIce(this);
        }

        Singleton<TimerManager>.Instance.AddEvent(10f, DestroyMe);
    }

    void DestroyMe()
    {
        // Checked when the timer fires, so a mob that dies near the end stays if EndGame has been
        // reached.
        if(Singleton<LevelManager>.Instance.CurrentState() != LevelManager.State.EndGame)
            Destroy(gameObject);
    }

    protected override void PlayerDamageAnimation()
    {
        base.PlayerDamageAnimation();

        renderObjectDefinition.PlayHitAnimation();
        PlayClip(renderObjectDefinition.hurtSounds);
    }

    public override string GetName()
    {
        return datablock.name;
    }

    public void SetDatablock(MobDatablock mobDatablock)
    {
        datablock = mobDatablock;
        maxHealth = mobDatablock.health;
        // Health starts full at the data block's value.
        Health = maxHealth;

        renderPrefab = Instantiate(mobDatablock.renderPrefab) as GameObject;
        renderPrefab.transform.SetParent(transform);
        renderPrefab.transform.localPosition = Vector3.zero;
        renderObjectDefinition = renderPrefab.GetComponent<RenderObjectDefinition>();

        GameObject AIGameObject = Instantiate(mobDatablock.AI.gameObject) as GameObject;
        AIGameObject.transform.SetParent(transform);
        AI = AIGameObject.GetComponent<BaseAI>();
        AI.mob = this;

        // Must follow the render prefab's creation, since the spine comes from its definition.
        spineMountPoint = renderObjectDefinition.spine;
    }

    public void Attack()
    {
        // Returns without changing state when the player is dead.
        if (Singleton<LevelManager>.Instance.player.IsDead()){
            return;
        }

        if(isFrozen) {
            Singleton<LevelManager>.Instance.SetState(LevelManager.State.PostMobAttack);
            return;
        }

        Singleton<LevelManager>.Instance.SetState(LevelManager.State.MobAttack);

        Singleton<TimerManager>.Instance.AddEvent(1.0f, delegate
        {
            AI.OnMobTurn();
        });
    }

    public int GetAttackDamage()
    {
        float difficultyMultiplier = 1.4f;
        // Draws an integer from about 90% up to just under 105% of the data damage (the integer
        // Range excludes its max), then scales by 1.4 and truncates.
        return (int)(UnityEngine.Random.Range((int)(datablock.damage * 0.9f), (int)(datablock.damage * 1.05f)) * difficultyMultiplier);
    }

    public void PlaySkillAnimation(int number)
    {
        renderObjectDefinition.PlaySkillAnimation(number);

        // The Unity object check skips mobs whose data block has no skill clip.
        if(datablock.skillSound) {
            PlayClip(datablock.skillSound);
        }
    }
}
