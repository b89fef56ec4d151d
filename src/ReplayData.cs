/*
 * Parses a text replay into per-round snapshots plus per-unit console logs. The constructor loads
 * all lines and resets the shared cursor and unit counter. ReadInitialData must run next: it reads
 * the header, map, terrain, starting units and resources into round 0. ReadActions then replays
 * each action line. A round marker closes the latest RoundData and starts a copy of it, and other
 * actions go to the latest round through ExecuteAction.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ReplayData
{
    public string teamA;
    public string teamB;
    public Team winner;
    public string mapName;
    public Location mapSize;
    public Location mapOffset;
    public List<RoundData> roundDataVec = new List<RoundData>();
    /// <summary>
    /// Console output keyed by unit internal ID, then by round number; each value holds that
    /// round's lines in order.
    /// </summary>
    public SortedDictionary<int, SortedDictionary<int, string>> consoleLogs = new SortedDictionary<int, SortedDictionary<int, string>>();
    public List<List<TerrainType>> terrainMap;

    /// <summary>
    /// Static read cursor into replay, reset by each constructor. Every ReadingUtils call advances
    /// it by ref, so reads must follow file order.
    /// </summary>
    public static int lineIndex;
    private float initTime;
    /// <summary>
    /// Number of action lines left to read, set in ReadInitialData and counted down by ReadActions.
    /// </summary>
    private int actionCount;
    string[] replay;

    public ReplayData(string file_path)
    {
        GameConstants.Initialize();

        StreamReader stream_reader = new StreamReader(file_path);
        string text = stream_reader.ReadToEnd();
        stream_reader.Close();
        // Splits on both Unix and Windows line endings; StringSplitOptions.None keeps blank lines
        // as empty entries.
        replay = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
        lineIndex = 0;
        // Resets the unit counter so internal IDs restart at 1 for this replay.
        EntityInfo.historicUnitCount = 0;
    }

    /// <summary>
    /// Reads a count line, then that many two-integer lines, and marks each tile with the given
    /// terrain in both terrainMap and the first round. terrainMap must already be sized, which
    /// ReadInitialData does before calling this.
    /// </summary>
    public void ReadInitialTerrain(RoundData initialRound, TerrainType terrainType) {
        int terrainCount = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        for (int i = 0; i < terrainCount; i++)
        {
            List<int> tile = ReadingUtils.ReadNextLineAsIntList(replay, ref lineIndex);
            if (Utils.DEBUG) Debug.Assert(tile.Count == 2);
            int x = tile[0];
            int y = tile[1];

            terrainMap[x][y] = terrainType;
            initialRound.SetTerrain(new Location(x, y), terrainType);
        }
    }

    /// <summary>
    /// Header order is fixed: team names, game constants, map size, offset and one skipped line.
    /// Terrain, towns, neutral units and each team's starting unit follow, then the result, action
    /// count, both teams' resources and exchange rates. Each read advances lineIndex, so reordering
    /// breaks parsing.
    /// </summary>
    public void ReadInitialData()
    {
        teamA = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex)[0];
        teamB = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex)[0];

        GameConstants.SetGameData(replay, ref lineIndex);
        mapSize = ReadingUtils.ReadNextLineAsLocation(replay, ref lineIndex);
        mapOffset = ReadingUtils.ReadNextLineAsLocation(replay, ref lineIndex);
        ReadingUtils.ReadNextLine(replay, ref lineIndex);

        RoundData initialRound = new RoundData(mapSize, teamA, teamB);
        // Every tile starts as plains, indexed [x][y]; the terrain lists below overwrite only the
        // tiles they name.
        terrainMap = new List<List<TerrainType>>();
        for (int x = 0; x < mapSize.x; x ++) {
            terrainMap.Add(new List<TerrainType>());
            for (int y = 0; y < mapSize.y; y ++) {
                terrainMap[x].Add(TerrainType.Plains);
            }
        }

        ReadInitialTerrain(initialRound, TerrainType.Mountain);
        ReadInitialTerrain(initialRound, TerrainType.Water);
        ReadInitialTerrain(initialRound, TerrainType.WoodSource);
        ReadInitialTerrain(initialRound, TerrainType.IronSource);
        ReadInitialTerrain(initialRound, TerrainType.CrystalSource);

        int townCount = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        for (int i = 0; i < townCount; i++)
        {
            // A town line holds x, y and max health.
            List<int> townData = ReadingUtils.ReadNextLineAsIntList(replay, ref lineIndex);
            if (Utils.DEBUG) Debug.Assert(townData.Count == 3);
            initialRound.AddEntity(EntityInfo.CreateTown(new Location(townData[0], townData[1]), townData[2]));
        }

        int neutralAICount = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        for (int i = 0; i < neutralAICount; i++)
        {
            // A neutral unit line holds x, y, entity type number and displayed ID; the unit starts
            // already built.
            List<int> neutralUnitData = ReadingUtils.ReadNextLineAsIntList(replay, ref lineIndex);
            if (Utils.DEBUG) Debug.Assert(neutralUnitData.Count == 4);
            initialRound.AddEntity(
                new EntityInfo(
                    neutralUnitData[3],
                    (EntityType)neutralUnitData[2],
                    Team.Neutral,
                    new Location(neutralUnitData[0], neutralUnitData[1]),
                    0,
                    EntityStatus.ALIVE));
        }

        // Each team's starting unit line uses the same x, y, type, displayed ID layout.
        List<int> unitInfoTeamA = ReadingUtils.ReadNextLineAsIntList(replay, ref lineIndex);
        if (Utils.DEBUG) Debug.Assert(unitInfoTeamA.Count == 4);
        initialRound.AddEntity(
            new EntityInfo(
                unitInfoTeamA[3],
                (EntityType)unitInfoTeamA[2],
                Team.TeamA,
                new Location(unitInfoTeamA[0], unitInfoTeamA[1]),
                0,
                EntityStatus.ALIVE));

        List<int> unitInfoTeamB = ReadingUtils.ReadNextLineAsIntList(replay, ref lineIndex);
        if (Utils.DEBUG) Debug.Assert(unitInfoTeamB.Count == 4);
        initialRound.AddEntity(
            new EntityInfo(
                unitInfoTeamB[3],
                (EntityType)unitInfoTeamB[2],
                Team.TeamB,
                new Location(unitInfoTeamB[0], unitInfoTeamB[1]),
                0,
                EntityStatus.ALIVE));

        // The result line is "rst" followed by a number: 0 selects team A and any other value
        // selects team B.
        List<string> resultText = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex);
        if (Utils.DEBUG) Debug.Assert(resultText.Count == 2);
        if (Utils.DEBUG) Debug.Assert(resultText[0].Equals("rst"));
        int winnerID = int.Parse(resultText[1]);
        if (Utils.DEBUG) Debug.Assert(winnerID == 0 || winnerID == 1);
        winner = winnerID == 0 ? Team.TeamA : Team.TeamB;

        // The stored count is two less than the header value, and ReadActions pre-decrements it. A
        // header of 10 gives 8 here and then 7 loop passes.
        actionCount = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex) - 2;

        // A resource line is "trs", a team number, three resource amounts and victory points; the
        // team number chooses which team info receives them.
        List<string> teamAResources = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex);
        if (Utils.DEBUG) Debug.Assert(teamAResources.Count == 6);
        if (Utils.DEBUG) Debug.Assert(teamAResources[0].Equals("trs"));
        initialRound.GetTeamInfo(
                (Team)int.Parse(teamAResources[1])).SetResourcesAndVictoryPoints(
                Utils.StringToFloat(teamAResources[2]),
                Utils.StringToFloat(teamAResources[3]),
                Utils.StringToFloat(teamAResources[4]),
                int.Parse(teamAResources[5]));

        List<string> teamBResources = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex);
        if (Utils.DEBUG) Debug.Assert(teamBResources.Count == 6);
        if (Utils.DEBUG) Debug.Assert(teamBResources[0].Equals("trs"));
        initialRound.GetTeamInfo(
                (Team)int.Parse(teamBResources[1])).SetResourcesAndVictoryPoints(
                Utils.StringToFloat(teamBResources[2]),
                Utils.StringToFloat(teamBResources[3]),
                Utils.StringToFloat(teamBResources[4]),
                int.Parse(teamBResources[5]));

        // Only fields 1 and 2 of the exchange line are used, as the two rates.
        List<string> exchangeInfo = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex);
        initialRound.SetExchangeInfo(Utils.StringToFloat(exchangeInfo[1]), Utils.StringToFloat(exchangeInfo[2]));

        // The initial round becomes index 0, which ReadActions builds on.
        roundDataVec.Add(initialRound);
    }

    public void ReadActions()
    {
        initTime = Time.realtimeSinceStartup;
        // Each pass consumes one line. A round marker ends the latest round and appends an
        // initialized copy, so later actions land in the new round.
        while (--actionCount > 0)
        {
            List<string> action = ReadingUtils.ReadNextLineAsStringList(replay, ref lineIndex);
            if (action[0].Equals(ReplayKeywords.ROUND)) {
                roundDataVec[roundDataVec.Count - 1].EndRound();
                roundDataVec.Add(new RoundData(roundDataVec[roundDataVec.Count - 1]));
                roundDataVec[roundDataVec.Count - 1].InitializeRound();
            }
            else {
                try {
                    // Actions receive both the previous and the current round because spawns also
                    // register the new unit in the previous one. The first failing action is
                    // logged with its round and line, and reading stops, keeping the rounds read
                    // so far.
                    ExecuteAction(roundDataVec[roundDataVec.Count - 2], roundDataVec[roundDataVec.Count - 1], action);
                } catch (System.Exception e) {
                    Debug.LogError("Round " + (roundDataVec.Count - 1) + ", line " + lineIndex + ": " + e.Message + "\n" + e.StackTrace);
                    break;
                }
            }
        }
        // Closes the final round whether the loop finished or stopped on an error.
        roundDataVec[roundDataVec.Count - 1].EndRound();
    }

    /// <summary>
    /// Appends one line per call to the unit's entry for that round, creating the nested
    /// dictionaries as needed; several calls in one round concatenate in order.
    /// </summary>
    private void AddConsoleLog(int unitInternalID, int roundNum, string message) {
        string logString = "R" + roundNum + ": " + message + "\n"; // THIS SHOULD ONLY EVER BE ONE LINE OR YOU BREAK EVERYTHING
        if (!consoleLogs.ContainsKey(unitInternalID)) {
            consoleLogs[unitInternalID] = new SortedDictionary<int, string>();
        }
        if (!consoleLogs[unitInternalID].ContainsKey(roundNum)) {
            consoleLogs[unitInternalID][roundNum] = "";
        }
        consoleLogs[unitInternalID][roundNum] += logString;
    }

    /// <summary>
    /// Dispatches on the keyword in field 0. A schedule line selects the entity at x, y, and later
    /// actions use currentRound's current entity. Direction fields become target cells next to that
    /// entity.
    /// </summary>
    private void ExecuteAction(RoundData previousRound, RoundData currentRound, List<string> action)
    {
        switch (action[0])
        {
            case ReplayKeywords.RESOURCES:
                // Fields are the team, three resource amounts and victory points.
                currentRound.SetResources(int.Parse(action[1]), Utils.StringToFloat(action[2]), Utils.StringToFloat(action[3]), Utils.StringToFloat(action[4]), int.Parse(action[5]));
                break;

            case ReplayKeywords.EXCHANGE_INFO:
                currentRound.SetExchangeInfo(Utils.StringToFloat(action[1]), Utils.StringToFloat(action[2]));
                break;

            case ReplayKeywords.SCHEDULE:
                currentRound.ScheduleEntity(new Location(int.Parse(action[1]), int.Parse(action[2])));
                // Field 4 is the bytecode count; field 3 is not read here.
                currentRound.GetCurrentEntity().SetBytecode(int.Parse(action[4]));
                break;

            case ReplayKeywords.MOVE:
                {
                    int direction = int.Parse(action[1]);
                    Location moveLoc = ReadingUtils.AddDirectionToLocation(currentRound.currentEntity, direction);
                    currentRound.MoveEntity(moveLoc);
                }
                break;

            case ReplayKeywords.REPAIR:
                {
                    int direction = int.Parse(action[1]);
                    Location repairLoc = ReadingUtils.AddDirectionToLocation(currentRound.currentEntity, direction);
                    currentRound.RepairTown(repairLoc);
                }
                break;

            case ReplayKeywords.ATTACK:
                {
                    int x = int.Parse(action[1]);
                    int y = int.Parse(action[2]);
                    currentRound.Attack(new Location(x, y));
                }
                break;

            case ReplayKeywords.CATAPULT_IMPACT:
            {
                int x = int.Parse(action[1]);
                int y = int.Parse(action[2]);
                currentRound.CatapultImpact(new Location(x, y));
                break;
            }

            case ReplayKeywords.SPAWN:
                {
                    int direction = int.Parse(action[1]);
                    Location spawnLoc = ReadingUtils.AddDirectionToLocation(currentRound.currentEntity, direction);
                    EntityType entityType = (EntityType)int.Parse(action[2]);
                    int unitInternalID = int.Parse(action[3]);
                    EntityInfo entity = currentRound.Spawn(spawnLoc, entityType, unitInternalID);

                    // A TO_BE_BORN copy of the spawned unit is also handed to the previous round
                    // through AddEntityToBeSpawnedNextRound.
                    previousRound.AddEntityToBeSpawnedNextRound(new EntityInfo(entity, EntityStatus.TO_BE_BORN));
                }
                break;

            case ReplayKeywords.GATHER:
                currentRound.Gather();
                break;

            case ReplayKeywords.DEPOSIT:
                currentRound.Deposit();
                break;

            case ReplayKeywords.DRAW_DOT:
                currentRound.GetCurrentEntity().AddDot(int.Parse(action[1]), int.Parse(action[2]), action[3]);
                break;

            case ReplayKeywords.DRAW_LINE:
                currentRound.GetCurrentEntity().AddLine(int.Parse(action[1]), int.Parse(action[2]), int.Parse(action[3]), int.Parse(action[4]), action[5]);
                break;

            case ReplayKeywords.DEBUG:
            {
                string answer = "";
                // Debug text starts at field 2, and its words are rejoined with single spaces plus
                // a trailing space.
                for(int i = 2; i < action.Count; i ++)
                {
                    answer += action[i] + " ";
                }
                AddConsoleLog(currentRound.GetCurrentEntity().GetInternalID(), currentRound.roundNum, answer);
                break;
            }

            case ReplayKeywords.CONQUER:
                // A conquer action removes the acting entity through KillUnitByUnexpectedReasons.
                currentRound.KillUnitByUnexpectedReasons(currentRound.GetCurrentEntity());
                break;

            case ReplayKeywords.KILL:
                break;

            default:
                // An unknown keyword trips a debug assertion; otherwise it is ignored.
                if (Utils.DEBUG) Debug.Assert(false);
                break;
        }
        return;
    }

    public int GetRoundCount()
    {
        return roundDataVec.Count;
    }

    /// <summary>
    /// Concatenates the unit's log lines from firstRound onward in round order, or returns an empty
    /// string if the unit never logged.
    /// </summary>
    public string GetConsoleLogs(int unitInternalID, int firstRound) {
        if (!consoleLogs.ContainsKey(unitInternalID)) {
            return "";
        }

        string ans = "";
        foreach (var round in consoleLogs[unitInternalID]) {
            if (round.Key >= firstRound) {
                ans += round.Value;
            }
        }

        return ans;
    }

    public void PrintToFile()
    {
        // A relative path, so the file goes to the working directory and is overwritten each time.
        string output_path = "replay_output.txt";
        Debug.Log("Read replay. Now writing it on " + output_path + ".\n");

        string answer = ToString();
        File.WriteAllText(output_path, answer);

        Debug.Log("Finished writing.\n");
    }

    public override string ToString()
    {
        string answer = "GAME REPLAY\n\n";

        answer += "Team A: " + teamA + "\nTeam B: " + teamB + "\nWinner: " + winner + "\nPlayed on map: " + mapName + " of size " + mapSize + " and offset " + mapOffset + "\n\n";
        answer += "Rounds:\n";

        foreach (var roundData in roundDataVec)
        {
            answer += roundData.ToString();
        }

        answer += "\n\nCONSOLE LOGS:\n";

        // Logs are grouped by unit in ascending internal ID order, then by round.
        foreach (var unitConsoleLogs in consoleLogs) {
            int unitInternalID = unitConsoleLogs.Key;
            answer += "Unit " + unitInternalID + ":\n";
            foreach (var roundConsoleLog in unitConsoleLogs.Value) {
                answer += roundConsoleLog.Value;
            }
        }

        return answer;
    }
}
