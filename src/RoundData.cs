using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board, teams, market and per-round event lists for one round; each round is built from a copy of
/// the previous one so earlier rounds stay untouched.
/// </summary>
public class RoundData
{
    public int roundNum;

    /* Metadata */
    public Location boardSize; // The bounds of the board

    /* Game-related data */
    public CellData[,] boardState; // Map with all the tiles
    public Location currentEntity; // The entity for which we are processing the round.
    public MarketInfo marketInfo; // Exchange ratios info
    public TeamInfo teamAInfo; // Team A info
    public TeamInfo teamBInfo; // Team B info
    public int resourcesTeamA; // Resources the team A has
    public int resourcesTeamB; // Resources the team B has
    public SortedDictionary<int, EntityInfo> entityMap; // Map ID to entity, to have quick access.
    public List<AttackInfo> attackList; // Attacks performed by the units
    public SortedDictionary<int, EntityInfo> entitiesKilledThisRound; // Entities killed this round (stored with ID and info) (alive entities live in the boardState structure, but killed units dissappear)
    public SortedDictionary<int, EntityInfo> entitiesToBeSpawnedNextRound; // Entities spawned this round WHICH CANNOT ACT (but they have their place in the boardState structure),
    public List<TileChangedOwnership> changedTilesList; // A list telling for each tile that all of its neighbours have changed colors.

    // Beginning of the game
    public RoundData(Location mapSize, string teamAName, string teamBName)
    {
        roundNum = 0;

        // Initialize BoardState
        boardSize = new Location(mapSize);
        // Indexed [x, y]; every cell is filled below, so GetCell never returns null inside the
        // bounds.
        boardState = new CellData[boardSize.x, boardSize.y];
        for (int i = 0; i < mapSize.x; i++)
        {
            for (int j = 0; j < mapSize.y; j++)
            {
                boardState[i, j] = new CellData(new Location(i, j));
            }
        }

        // Initialize Market Info
        marketInfo = MarketInfo.CreateDefault();

        // Initialize Team Info
        teamAInfo = new TeamInfo(teamAName, Team.TeamA);
        teamBInfo = new TeamInfo(teamBName, Team.TeamB);

        // Initialize unit map (this will be filled after the UPDATE)
        entityMap = new SortedDictionary<int, EntityInfo>();

        // Initialize entitiesKilledThisRound to empty.
        entitiesKilledThisRound = new SortedDictionary<int, EntityInfo>();
        
        // Initialize entitiesToBeSpawnedNextRound to empty
        entitiesToBeSpawnedNextRound = new SortedDictionary<int, EntityInfo>();

        attackList = new List<AttackInfo>();
        changedTilesList = new List<TileChangedOwnership>();
    }

    public RoundData(RoundData prevRound)
    {
        // Cells, market and team info are copied rather than shared, so changes to this round do
        // not reach the previous one.
        roundNum = prevRound.roundNum + 1;

        // Initialize BoardState
        boardSize = new Location(prevRound.boardSize.x, prevRound.boardSize.y);
        // Per-round lists and maps start empty; entityMap is only filled by EndRound.
        boardState = new CellData[boardSize.x, boardSize.y];
        for (int i = 0; i < boardSize.x; i++)
            for (int j = 0; j < boardSize.y; j++)
                boardState[i, j] = new CellData(prevRound.GetCell(new Location(i, j)));

        // Initialize Market Info
        marketInfo = new MarketInfo(prevRound.marketInfo);

        // Initialize Team Info
        teamAInfo = new TeamInfo(prevRound.teamAInfo);
        teamBInfo = new TeamInfo(prevRound.teamBInfo);

        // Initialize unit map (this will be filled after the UPDATE)
        entityMap = new SortedDictionary<int, EntityInfo>();

        // Initialize entitiesKilledThisRound to empty.
        entitiesKilledThisRound = new SortedDictionary<int, EntityInfo>();

        // Initialize entitiesToBeSpawnedNextRound to empty
        entitiesToBeSpawnedNextRound = new SortedDictionary<int, EntityInfo>();

        attackList = new List<AttackInfo>();
        changedTilesList = new List<TileChangedOwnership>();
    }

    /// <summary>
    /// Start-of-round upkeep: towns gain passive loyalty and workers drop a share of what they
    /// carry.
    /// </summary>
    public void InitializeRound()
    {
        for (int i = 0; i < boardSize.x; i++)
        {
            for (int j = 0; j < boardSize.y; j++)
            {
                CellData cell = boardState[i, j];
                if (cell.HasEntity())
                {
                    var entity = cell.GetEntity();
                    if (entity.GetEntityType() == EntityType.Town)
                    {
                        entity.IncreasePassiveLoyalty();
                    }
                    else if (entity.GetEntityType() == EntityType.Worker)
                    {
                        entity.DropPercentResources();
                    }
                }
            }
        }
    }

    /**
     *  This method returns a cell in the board.
     */
    public CellData GetCell(Location loc)
    {
        Utils.DEBUG_VERBOSE_3("Getting cell at " + loc.ToString());
        return boardState[loc.x, loc.y];
    }

    /**
     *  This method returns the cell of the currentUnit.
     */
    CellData GetCurrentCell()
    {
        Utils.DEBUG_VERBOSE_3("Getting current cell " + currentEntity.ToString());
        // currentEntity must have been set by ScheduleEntity or MoveEntity before any action on
        // the current entity.
        Utils.ASSERT(currentEntity.IsOnMap(boardSize.x, boardSize.y));
        return GetCell(currentEntity);
    }
    /**
     *  This method returns a entity in the state of the Match.
     */
    public EntityInfo GetCurrentEntity()
    {
        return GetCurrentCell().GetEntity();
    }

    /**
     *  This method returns a team info in the state of the Match.
     */
    public TeamInfo GetTeamInfo(Team team)
    {
        Utils.DEBUG_VERBOSE_3("Getting team info");
        return (team == Team.TeamA ? teamAInfo : teamBInfo);
    }

    public void SetTerrain(Location location, TerrainType terrainType)
    {
        boardState[location.x, location.y].terrainType = terrainType;
    }

    // These functions handle order of events. They are called to advance the state to the next stage

    // end round, start round -> round, end round

    /**
     *  Finish round,
     */
    public void EndRound()
    {
        // Clear units map (this is for Match:EntityCount to work after this function is called)
        entityMap.Clear();

        // Rebuild units map from the board
        for (int i = 0; i < boardSize.x; i++)
        {
            for (int j = 0; j < boardSize.y; j++)
            {
                CellData cell = boardState[i, j];
                if (cell.HasEntity())
                {
                    var entity = cell.GetEntity();
                    // Add throws on a duplicate ID, so two cells holding the same entity ID make
                    // this fail.
                    entityMap.Add(entity.GetInternalID(), entity);
                }
            }
        }
    }

    public void AddEntity(EntityInfo entity)
    {
        GetCell(entity.GetLocation()).AddEntity(entity);
        // Neutral entities sit on the board but are never counted in either team's totals.
        if (entity.GetTeam() != Team.Neutral)
        {
            GetTeamInfo(entity.GetTeam()).AddEntity(entity);
        }
    }

    /// <summary>
    /// Towns spawn one round after they have been built. 
    /// When they are spawned, only the towns's entity info is available, but no the data that depends on other spawned
    /// entities (consoleLogs, visibleEnemies). It cannot act upon the world on spawning.
    /// </summary>
    /// <param name="entityInfo"></param>
    public void AddEntityToBeSpawnedNextRound(EntityInfo entityInfo)
    {
        // Add throws if the same ID is scheduled twice in one round.
        entitiesToBeSpawnedNextRound.Add(entityInfo.GetInternalID(), entityInfo);
    }

    public void SetResources(int teamID, float wood, float iron, float crystal, int victoryPoints)
    {
        // Only 0 maps to team A; any other ID goes to team B.
        Team whichTeam = (teamID == 0 ? Team.TeamA : Team.TeamB);
        GetTeamInfo(whichTeam).SetResourcesAndVictoryPoints(wood, iron, crystal, victoryPoints);
    }

    public void SetExchangeInfo(float woodToIron, float woodToCrystal)
    {
        marketInfo = new MarketInfo(woodToIron, woodToCrystal);
    }

    public void ScheduleEntity(Location newEntity)
    {
        currentEntity = newEntity;
        GetCurrentEntity().StartRound();
    }

    /// <summary>
    /// Moves the current entity and keeps currentEntity on it, so later actions this turn use the
    /// new cell.
    /// </summary>
    public void MoveEntity(Location to)
    {
        Utils.DEBUG_VERBOSE_3("Moving from " + currentEntity.ToString() + " to " + to.ToString());
        var fromCell = GetCurrentCell();
        var toCell = GetCell(to);
        var entity = fromCell.GetEntity();
        fromCell.RemoveEntity();
        entity.Move(to);
        toCell.AddEntity(entity);
        currentEntity = to;
    }

    /// <summary>
    /// Does nothing unless a worker stands on the current cell and a town stands on the target.
    /// </summary>
    public void RepairTown(Location to)
    {
        var fromCell = GetCurrentCell();
        if (!fromCell.HasEntity())
        {
            Utils.DEBUG_VERBOSE_3("fromCell didnt have an entity");
            return;
        }
        var workerEntity = fromCell.GetEntity();
        if (workerEntity.GetEntityType() != EntityType.Worker) return;
        var toCell = GetCell(to);
        if (!toCell.HasEntity())
        {
            Utils.DEBUG_VERBOSE_3("toCell didnt have an entity");
            return;
        }
        var townEntity = toCell.GetEntity();
        if (townEntity.GetEntityType() != EntityType.Town) return;
        townEntity.GetRepaired();
    }

    /** The current entity will try to attack on target */
    void AttackLocation(Location target, int attackerDamage, Team attackerTeam)
    {
        var targetCell = GetCell(target);
        if (targetCell.HasEntity())
        {
            var targetEntity = targetCell.GetEntity();
            var damage = EntityInfo.GetDamageFromAttack(attackerDamage, targetEntity);
            targetEntity.TakeDamage(attackerTeam, damage);
            // The dead entity is snapshotted as JUST_DIED before removal so its last state can
            // still be looked up by ID this round.
            if (targetEntity.IsDead())
            {
                entitiesKilledThisRound.Add(targetEntity.GetInternalID(), new EntityInfo(targetEntity, EntityStatus.JUST_DIED));
                RemoveEntity(targetEntity);
            }
        }
    }

    public void Attack(Location target)
    {
        var attacker = GetCurrentEntity();
        var attackLoc = GetCell(target);
        // AoE hits the 3x3 block around the target, including the centre and any entity there,
        // clipped to the board; friendly units are not skipped.
        var hasAoEAttack = EntityTypeMethods.HasAoEAttack(attacker.GetEntityType());
        if (hasAoEAttack)
        {
            int[] rangeArray = { -1, 0, 1 };
            foreach (int i in rangeArray)
            {
                foreach (int j in rangeArray)
                {
                    Location newLoc = target.AddOffset(i, j);
                    if (newLoc.IsOnMap(boardSize.x, boardSize.y))
                    {
                        AttackLocation(newLoc, attacker.GetAttackDamage(), attacker.GetTeam());
                    }
                }
            }
        }
        else if (attacker.GetEntityType() != EntityType.Catapult)
        {
            AttackLocation(target, attacker.GetAttackDamage(), attacker.GetTeam());
        }

        attacker.Attack();
        // The attack is recorded even when no entity was hit, so empty-tile attacks still show.
        attackList.Add(new AttackInfo(currentEntity, target, (hasAoEAttack ? AttackType.AoE : AttackType.Single), attacker.GetTeam()));
    }

    /// <summary>
    /// Impact damage is dealt with attacker team Neutral and recorded as attacking its own tile.
    /// </summary>
    public void CatapultImpact(Location target)
    {
        AttackLocation(target, GameConstants.CATAPULT_INFO.attackDamage, Team.Neutral);
        attackList.Add(new AttackInfo(target, target, AttackType.Impact, Team.Neutral));
    }

    /** The current entity (unit) will try to gather a resource */
    public void Gather()
    {
        var currentCell = GetCurrentCell();
        if (currentCell.terrainType.IsAResource() && currentCell.HasEntity())
        {
            currentCell.GetEntity().GatherResource(currentCell.terrainType.GetResourceType());
        }
    }

    /** The current entity (unit) will try to deposit all of its resources */
    public void Deposit()
    {
        var currentCell = GetCurrentCell();
        if (currentCell.HasEntity())
        {
            currentCell.GetEntity().DepositResources();
        }
    }

    /// <summary>
    /// Same bookkeeping as a kill in combat; Add throws if this entity was already killed this
    /// round.
    /// </summary>
    public void KillUnitByUnexpectedReasons(EntityInfo entityInfo)
    {
        entitiesKilledThisRound.Add(entityInfo.GetInternalID(), new EntityInfo(entityInfo, EntityStatus.JUST_DIED));
        RemoveEntity(entityInfo);
    }

    void RemoveEntity(EntityInfo entityInfo)
    {
        if (entityInfo.GetTeam() != Team.Neutral)
        {
            GetTeamInfo(entityInfo.GetTeam()).RemoveEntity(entityInfo);
        }
        GetCell(entityInfo.GetLocation()).RemoveEntity();
    }

    public EntityInfo Spawn(Location spawnLocation, EntityType entityType, int unitID)
    {
        var currentTeam = GetCurrentEntity().GetTeam();
        // New entities belong to the current entity's team and start with CONSTRUCTION_TURNS to
        // build.
        var newEntity = new EntityInfo(unitID, entityType, currentTeam, spawnLocation, GameConstants.CONSTRUCTION_TURNS, EntityStatus.ALIVE);
        GetCell(spawnLocation).AddEntity(newEntity);
        GetTeamInfo(currentTeam).AddEntity(newEntity);
        return newEntity;
    }

    /** Information on the ending state is only updated when the match excutes UPDATE (and contains the defult values before that) */

    /** The match asks for information of any unit that is still alive */
    public EntityInfo GetEntityInfo(int unitID)
    {
        // Order matters: living entities first, then this round's dead, then pending spawns;
        // returns null if none match.
        if (entityMap.ContainsKey(unitID)) return entityMap[unitID];
        if (entitiesKilledThisRound.ContainsKey(unitID)) return entitiesKilledThisRound[unitID];
        if (entitiesToBeSpawnedNextRound.ContainsKey(unitID)) return entitiesToBeSpawnedNextRound[unitID];
        return null;
    }

    /** Outputs a textual representation of the state of the Round */
    public override string ToString()
    {
        string res = "Round " + roundNum + ":\n" + teamAInfo + teamBInfo +
                     "Map state:\n";

        for (int i = 0; i < boardSize.x; i++)
        {
            res += "|";
            // Rows are printed per x, with y descending, so each text line runs from high y to low
            // y.
            for (int j = boardSize.y - 1; j >= 0; j--)
            {
                CellData cell = boardState[i, j];
                res += cell.ToString() + "|";
            }
            res += "\n";
        }

        res += "Unit Map:\n";
        foreach (KeyValuePair<int, EntityInfo> entry in entityMap)
        {
            res += entry.Key + " -> " + entry.Value.GetLocation() + "\n";
        }

        res += "Units that conquered this round: " + entitiesKilledThisRound.Count + "\n";
        foreach (KeyValuePair<int, EntityInfo> entry in entitiesKilledThisRound)
        {
            res += entry.Key + " -> " + entry.Value.GetLocation() + "\n";
        }

        res += "Units to be spawned round: " + entitiesToBeSpawnedNextRound.Count + "\n";
        foreach (KeyValuePair<int, EntityInfo> entry in entitiesToBeSpawnedNextRound)
        {
            res += entry.Key + " -> " + entry.Value.GetLocation() + "\n";
        }

        res += "Attacks:\n";
        foreach (AttackInfo attack in attackList)
        {
            res += attack.team + ": " + attack.origin + " -> " + attack.dest + "\n";
        }

        res += "TileChangedOwnership " + changedTilesList.Count + ":\n";
        foreach (TileChangedOwnership tileChanged in changedTilesList)
        {
            res += tileChanged.location + ": " + tileChanged.oldTeam + " -> " + tileChanged.newTeam + "\n";
        }

        res += "\n\n";

        return res;
    }
}
