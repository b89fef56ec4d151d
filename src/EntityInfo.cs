/*
 * Holds the per-round state of one unit or town during a replay: identity, team, health, delays,
 * build progress, carried resources and debug drawings. The private Clone, together with the
 * constructors that override location or status, lets callers take independent snapshots.
 * StartRound counts delays and construction down, while Move, Attack, TakeDamage and
 * GatherResource change state as actions are replayed. Town health works as loyalty: reaching zero
 * flips ownership instead of killing the town.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EntityInfo
{
    /// <summary>
    /// Counts EntityInfos made through the main constructor; each one takes the incremented value
    /// as its internalID, so IDs start at 1. Copies do not increment it, and ReplayData resets it
    /// to zero.
    /// </summary>
    public static int historicUnitCount = 0;
    /// <summary>
    /// displayedID is given by the caller, while internalID is assigned here and kept by copies, so
    /// it follows the same unit across snapshots.
    /// </summary>
    private int displayedID, internalID;
    private EntityType type;
    private Team team;
    private Dictionary<ResourceType, float> carriedResources;
    private int bytecodeUsed;
    private Location location;
    private int currentHP;
    private int maxHP;
    private float attackDelay;
    private float moveDelay;
    private int buildTurnsRemaining;
    private EntityStatus status;

    public List<DotInfo> dots; // for drawing debug dots
    public List<LineInfo> lines; // for drawing debug lines

    public EntityInfo(int _displayedID, EntityType _type, Team _team, Location _location, int _buildTurnsRemaining, EntityStatus _status)
    {
        displayedID = _displayedID;
        internalID = ++historicUnitCount;
        type = _type;
        team = _team;
        carriedResources = new Dictionary<ResourceType, float>();
        bytecodeUsed = 0;
        location = _location;
        currentHP = _type.GetMaxHealth();
        maxHP = _type.GetMaxHealth();
        attackDelay = 0f;
        moveDelay = 0f;
        buildTurnsRemaining = _buildTurnsRemaining;
        status = _status;
        dots = new List<DotInfo>();
        lines = new List<LineInfo>();
    }

    /// <summary>
    /// Towns start neutral and already built. Health starts at the lower of the given max and
    /// INITIAL_TOWN_LOYALTY, so a max of 50 with an initial loyalty of 20 gives 20.
    /// </summary>
    public static EntityInfo CreateTown(Location _location, int _maxHP)
    {
        var town = new EntityInfo(0, EntityType.Town, Team.Neutral, _location, 0, EntityStatus.ALIVE);
        town.maxHP = _maxHP;
        town.currentHP = Math.Min(town.maxHP, GameConstants.INITIAL_TOWN_LOYALTY);
        return town;
    }
    /// <summary>
    /// Copies identity, health, delays and build progress. Carried resources and location go into
    /// new objects so the copy shares neither, and the debug dots and lines start empty rather than
    /// being copied.
    /// </summary>
    private void Clone(EntityInfo original)
    {
        displayedID = original.displayedID;
        internalID = original.internalID;
        type = original.type;
        team = original.team;
        carriedResources = new Dictionary<ResourceType, float>();
        foreach (var entry in original.carriedResources)
        {
            carriedResources.Add(entry.Key, entry.Value);
        }
        bytecodeUsed = original.bytecodeUsed;
        location = new Location(original.location);
        currentHP = original.currentHP;
        attackDelay = original.attackDelay;
        moveDelay = original.moveDelay;
        buildTurnsRemaining = original.buildTurnsRemaining;
        maxHP = original.maxHP;
        dots = new List<DotInfo>();
        lines = new List<LineInfo>();
    }

    public EntityInfo(EntityInfo original)
    {
        Clone(original);
    }

    public EntityInfo(EntityInfo original, Location _location)
    {
        Clone(original);
        location = new Location(_location);
    }

    public EntityInfo(EntityInfo original, EntityStatus _status)
    {
        Clone(original);
        status = _status;
    }

    public EntityInfo(EntityInfo original, Location _location, EntityStatus _status)
    {
        Clone(original);
        location = new Location(_location);
        status = _status;
    }

    public int GetDisplayedID()
    {
        return displayedID;
    }

    public int GetInternalID()
    {
        return internalID;
    }

    public EntityType GetEntityType()
    {
        return type;
    }

    public Team GetTeam()
    {
        return team;
    }

    public int GetBytecodeUsed()
    {
        return bytecodeUsed;
    }

    /// <summary>
    /// Returns a copy, so editing the result does not move the entity; Move changes the stored
    /// location.
    /// </summary>
    public Location GetLocation()
    {
        return new Location(location);
    }

    public int GetCurrentHealth()
    {
        return currentHP;
    }

    public bool IsDead()
    {
        return currentHP <= 0;
    }

    public int GetMaxHealth()
    {
        return maxHP;
    }

    public int GetAttackDamage()
    {
        return type.GetAttackDamage();
    }

    public float GetAttackDelay()
    {
        return attackDelay;
    }

    public float GetMoveDelay()
    {
        return moveDelay;
    }

    public float GetUnitTypeMoveDelay()
    {
        return type.GetMoveDelay();
    }

    public float GetUnitTypeAttackDelay()
    {
        return type.GetAttackDelay();
    }

    public int GetMinAttackRange()
    {
        return type.GetMinAttackRange();
    }

    public int GetMaxAttackRange()
    {
        return type.GetMaxAttackRange();
    }

    public int GetVisionRange()
    {
        return type.GetVisionRange();
    }

    public int GetBuildTurnsRemaining()
    {
        return buildTurnsRemaining;
    }

    public bool IsBuilt()
    {
        return buildTurnsRemaining == 0;
    }

    public EntityStatus GetStatus()
    {
        return status;
    }

    public string GetSpritePath()
    {
        return type.GetSpritePath(team);
    }

    /// <summary>
    /// A missing resource type is first inserted with 0, so this getter also adds entries to the
    /// dictionary.
    /// </summary>
    public float GetCarriedResources(ResourceType resourceType)
    {
        if (!carriedResources.ContainsKey(resourceType))
        {
            carriedResources.Add(resourceType, 0);
        }
        return carriedResources[resourceType];
    }

    /// <summary>
    /// Advances one round: an unbuilt entity loses one build turn, and both delays drop by 1,
    /// floored at 0. A move delay of 1.41 becomes 0.41, then 0.
    /// </summary>
    public void StartRound()
    {
        if (!IsBuilt())
        {
            buildTurnsRemaining--;
        }
        moveDelay = Math.Max(0, moveDelay - 1);
        attackDelay = Math.Max(0, attackDelay - 1);
    }

    public void IncreasePassiveLoyalty()
    {
        currentHP = Math.Min(currentHP + GameConstants.LOYALTY_TURN, maxHP);
    }

    /// <summary>
    /// Keeps (1 - PERCENTAGE_WORKER_RESOURCES_DROPPED) of wood, iron and crystal; with a 0.25 drop,
    /// 8 wood becomes 6. Reading through GetCarriedResources sets missing types to 0 first.
    /// </summary>
    public void DropPercentResources()
    {
        carriedResources[ResourceType.Wood] = GetCarriedResources(ResourceType.Wood) * (1 - GameConstants.PERCENTAGE_WORKER_RESOURCES_DROPPED);
        carriedResources[ResourceType.Iron] = GetCarriedResources(ResourceType.Iron) * (1 - GameConstants.PERCENTAGE_WORKER_RESOURCES_DROPPED);
        carriedResources[ResourceType.Crystal] = GetCarriedResources(ResourceType.Crystal) * (1 - GameConstants.PERCENTAGE_WORKER_RESOURCES_DROPPED);
    }

    public void SetBytecode(int bytecode)
    {
        bytecodeUsed = bytecode;
    }

    /// <summary>
    /// Debug asserts allow only a step to one of the eight neighbours, with a non-zero change of at
    /// most 1 on each axis.
    /// </summary>
    public void Move(Location to)
    {
        int xChange = to.x - location.x, yChange = to.y - location.y;

        if (Utils.DEBUG) Debug.Assert(xChange >= -1 && xChange <= +1 && yChange >= -1 && yChange <= +1);
        if (Utils.DEBUG) Debug.Assert(Math.Abs(xChange) + Math.Abs(yChange) != 0);

        location = to;

        // A diagonal step costs sqrt(2) times the type's move delay and a straight step 1 times,
        // with a minimum charge of 1. A type delay of 0.5 diagonally gives max(1, 0.707) = 1,
        // while a delay of 2 gives 2.83.
        float unitMoveDelay = (xChange == 0 || yChange == 0) ? 1 : Mathf.Sqrt(2);

        moveDelay += Math.Max(1, unitMoveDelay * GetUnitTypeMoveDelay());
    }

    public void GetRepaired()
    {
        currentHP = Math.Min(currentHP + GameConstants.REPAIR_LOYALTY_BONUS, maxHP);
    }

    /// <summary>
    /// Cooldown accumulates here and StartRound works it off by 1 per round.
    /// </summary>
    public void Attack()
    {
        attackDelay += GetUnitTypeAttackDelay();
    }

    /// <summary>
    /// Damage is capped at the defender's remaining health, so 10 damage against 4 HP counts as 4.
    /// </summary>
    public static int GetDamageFromAttack(int attackerDamage, EntityInfo defender)
    {
        return Math.Min(attackerDamage, defender.currentHP);
    }

    /// <summary>
    /// A town brought to zero or below stays on the board at 1 health and changes team. A neutral
    /// attacker makes it neutral, a neutral town goes to the attacker, and otherwise it passes to
    /// the opposite team.
    /// </summary>
    public void TakeDamage(Team attackingTeam, int damage)
    {
        if (Utils.DEBUG) Debug.Assert(!type.Equals(EntityType.Worker));
        currentHP -= damage;

        if (type.Equals(EntityType.Town) && IsDead())
        {
            currentHP = 1;
            if (attackingTeam == Team.Neutral)
            {
                team = Team.Neutral;
            }
            else if (team == Team.Neutral)
            {
                team = attackingTeam;
            }
            else
            {
                team = team.Opposite();
            }
        }
    }

    public void GatherResource(ResourceType resourceType)
    {
        if (!carriedResources.ContainsKey(resourceType))
        {
            carriedResources.Add(resourceType, 0);
        }
        // Adds this type's fixed per-turn amount from GameConstants; the key is created at 0 first
        // so the += has an entry to update.
        carriedResources[resourceType] += GameConstants.GATHERED_RESOURCES_PER_TURN[resourceType];
    }

    public void DepositResources()
    {
        carriedResources.Clear();
    }

    /// <summary>
    /// Unity parses the HTML-style color string; a string it cannot parse is logged and the dot is
    /// dropped.
    /// </summary>
    public void AddDot(int x, int y, string colorString)
    {
        Color color;
        if (!ColorUtility.TryParseHtmlString(colorString, out color)) {
            Debug.LogError("Could not parse color " + colorString);
            return;
        }
        dots.Add(new DotInfo(new Location(x, y), color));
    }

    /// <summary>
    /// Handles colors the same way as AddDot: an unparsable color drops the line.
    /// </summary>
    public void AddLine(int x1, int y1, int x2, int y2, string colorString)
    {
        Color color;
        if (!ColorUtility.TryParseHtmlString(colorString, out color)) {
            Debug.LogError("Could not parse color " + colorString);
            return;
        }
        lines.Add(new LineInfo(new Location(x1, y1), new Location(x2, y2), color));
    }
}
