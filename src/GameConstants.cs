/*
 * Holds the game's rule values and each entity type's stats as static fields shared by the whole
 * program. Initialize resets every scalar to -1, every resource map to an empty dictionary and
 * every stat block to an empty StaticEntityInfo. SetGameData then fills them by reading replay
 * lines in a fixed order through a shared line index. Each reader takes lines by position and
 * nothing checks which value a line holds, so the read order must match the layout the replay was
 * written in.
 */
using System.Collections.Generic;

public class GameConstants
{
    // Default unknown values
    public static Dictionary<ResourceType, int> INITIAL_RESOURCES;
    /// <summary>
    /// Per-resource maps span several consecutive replay lines and are read by the PerResource
    /// helpers.
    /// </summary>
    public static Dictionary<ResourceType, int> RESOURCES_PER_ROUND;
    public static int CONSTRUCTION_TURNS;
    public static int MAX_ENERGY;
    public static int EXCEPTION_ENERGY_PENALTY;
    public static int MAX_TURNS;
    public static int TEAM_ARRAY_SIZE;
    public static int MAX_MAP_SIZE;
    public static int MIN_MAP_SIZE;
    public static int MAX_ID;
    public static int CATAPULT_IMPACT_TURNS;
    public static int INITIAL_TOWN_LOYALTY;
    public static int MAX_TOWN_LOYALTY;
    public static int VICTORY_POINTS_MILESTONE;
    public static float INITIAL_IRON_VALUE;
    public static float INITIAL_CRYSTAL_VALUE;
    public static int MAX_TOWNS;
    public static int LOYALTY_TURN;
    public static int LOYALTY_MILESTONE;
    public static Dictionary<ResourceType, float> TOWN_BONUS_RESOURCES;
    public static int CONQUEST_LOYALTY;
    public static float PERCENTAGE_WORKER_RESOURCES_DROPPED;
    public static Dictionary<ResourceType, float> GATHERED_RESOURCES_PER_TURN;
    public static int REPAIR_LOYALTY_BONUS;
    public static float EXCHANGE_TAX;

    // Initialize the map of resources to the default values of GameConstants
    public static void Initialize() {
        // New dictionaries are created rather than cleared, so any reference still held to an
        // earlier map keeps its old contents.
        INITIAL_RESOURCES = new Dictionary<ResourceType, int>();
        RESOURCES_PER_ROUND = new Dictionary<ResourceType, int>();
        // -1 marks a value that has not been read from a replay yet.
        CONSTRUCTION_TURNS = -1;
        MAX_ENERGY = -1;
        EXCEPTION_ENERGY_PENALTY = -1;
        MAX_TURNS = -1;
        TEAM_ARRAY_SIZE = -1;
        MAX_MAP_SIZE = -1;
        MIN_MAP_SIZE = -1;
        MAX_ID = -1;
        CATAPULT_IMPACT_TURNS = -1;
        INITIAL_TOWN_LOYALTY = -1;
        MAX_TOWN_LOYALTY = -1;
        VICTORY_POINTS_MILESTONE = -1;
        INITIAL_IRON_VALUE = -1;
        INITIAL_CRYSTAL_VALUE = -1;
        MAX_TOWNS = -1;
        LOYALTY_TURN = -1;
        LOYALTY_MILESTONE = -1;
        TOWN_BONUS_RESOURCES = new Dictionary<ResourceType, float>();
        CONQUEST_LOYALTY = -1;
        PERCENTAGE_WORKER_RESOURCES_DROPPED = -1;
        GATHERED_RESOURCES_PER_TURN = new Dictionary<ResourceType, float>();
        REPAIR_LOYALTY_BONUS = -1;
        EXCHANGE_TAX = -1;

	    // Fresh blocks have every stat at 0 until SetGameData replaces them.
	    WORKER_INFO = new StaticEntityInfo();
        SCOUT_INFO = new StaticEntityInfo();
        SOLDIER_INFO = new StaticEntityInfo();
        ARCHER_INFO = new StaticEntityInfo();
        KNIGHT_INFO = new StaticEntityInfo();
        MAGE_INFO = new StaticEntityInfo();
        CATAPULT_INFO = new StaticEntityInfo();
        BASE_INFO = new StaticEntityInfo();
        TOWER_INFO = new StaticEntityInfo();
        BARRACKS_INFO = new StaticEntityInfo();
        TOWN_INFO = new StaticEntityInfo();
    }

    // Updates GameConstants from the replay lines
    public static void SetGameData(string[] replay, ref int lineIndex) {
        INITIAL_RESOURCES = ReadingUtils.ReadNextLinesAsIntPerResource(replay, ref lineIndex);
        RESOURCES_PER_ROUND = ReadingUtils.ReadNextLinesAsIntPerResource(replay, ref lineIndex);
        CONSTRUCTION_TURNS = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MAX_ENERGY = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        EXCEPTION_ENERGY_PENALTY = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MAX_TURNS = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        TEAM_ARRAY_SIZE = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MAX_MAP_SIZE = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MIN_MAP_SIZE = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MAX_ID = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        CATAPULT_IMPACT_TURNS = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        INITIAL_TOWN_LOYALTY = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        MAX_TOWN_LOYALTY = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        VICTORY_POINTS_MILESTONE = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        // The iron and crystal values are read before the entity blocks because the
        // StaticEntityInfo constructor uses them to compute resourceValue.
        INITIAL_IRON_VALUE = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);
        INITIAL_CRYSTAL_VALUE = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);
        MAX_TOWNS = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        LOYALTY_TURN = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        LOYALTY_MILESTONE = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        TOWN_BONUS_RESOURCES = ReadingUtils.ReadNextLinesAsFloatPerResource(replay, ref lineIndex);
        CONQUEST_LOYALTY = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        PERCENTAGE_WORKER_RESOURCES_DROPPED = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);
        GATHERED_RESOURCES_PER_TURN = ReadingUtils.ReadNextLinesAsFloatPerResource(replay, ref lineIndex);
        REPAIR_LOYALTY_BONUS = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        // The entity blocks follow in the order BASE, WORKER, SCOUT, SOLDIER, ARCHER, KNIGHT,
        // MAGE, CATAPULT, TOWER, BARRACKS, which differs from the order in Initialize; swapping
        // two of these reads would give one type another's stats.
        EXCHANGE_TAX = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);

        // Read entities
        BASE_INFO = new StaticEntityInfo(replay, ref lineIndex);
        WORKER_INFO = new StaticEntityInfo(replay, ref lineIndex);
        SCOUT_INFO = new StaticEntityInfo(replay, ref lineIndex);
        SOLDIER_INFO = new StaticEntityInfo(replay, ref lineIndex);
        ARCHER_INFO = new StaticEntityInfo(replay, ref lineIndex);
        KNIGHT_INFO = new StaticEntityInfo(replay, ref lineIndex);
        MAGE_INFO = new StaticEntityInfo(replay, ref lineIndex);
        CATAPULT_INFO = new StaticEntityInfo(replay, ref lineIndex);
        TOWER_INFO = new StaticEntityInfo(replay, ref lineIndex);
        BARRACKS_INFO = new StaticEntityInfo(replay, ref lineIndex);
        // Towns have no stat block in the replay; only maxHealth is set, from MAX_TOWN_LOYALTY,
        // and every other stat stays 0.
        TOWN_INFO = new StaticEntityInfo();
        TOWN_INFO.maxHealth = MAX_TOWN_LOYALTY;
    }

    /// <summary>
    /// Field initialisers make the blocks non-null even before Initialize or SetGameData runs.
    /// </summary>
    public static StaticEntityInfo BASE_INFO = new StaticEntityInfo();
    public static StaticEntityInfo WORKER_INFO = new StaticEntityInfo();
    public static StaticEntityInfo SCOUT_INFO = new StaticEntityInfo();
    public static StaticEntityInfo SOLDIER_INFO = new StaticEntityInfo();
    public static StaticEntityInfo ARCHER_INFO = new StaticEntityInfo();
    public static StaticEntityInfo KNIGHT_INFO = new StaticEntityInfo();
    public static StaticEntityInfo MAGE_INFO = new StaticEntityInfo();
    public static StaticEntityInfo CATAPULT_INFO = new StaticEntityInfo();
    public static StaticEntityInfo TOWER_INFO = new StaticEntityInfo();
    public static StaticEntityInfo BARRACKS_INFO = new StaticEntityInfo();
    public static StaticEntityInfo TOWN_INFO = new StaticEntityInfo();
}
