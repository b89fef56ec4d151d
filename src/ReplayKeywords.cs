using UnityEngine;

/// <summary>
/// Three-letter tags that start lines in the replay file. Parsing compares them exactly, so any
/// change also breaks reading existing replays.
/// </summary>
public class ReplayKeywords:MonoBehaviour {
    // Replay Lines Keywords
    public const string ROUND = "rnd"; // To indicate the following information is per round
    public const string RESOURCES = "res"; // To indicate the following information is a team resource information
    public const string EXCHANGE_INFO = "exc"; // To indicate the following information is an exchange information
    public const string DRAW_DOT = "dot"; // To indicate the following information is a draw dot event
    public const string DRAW_LINE = "lin"; // To indicate the following information is a draw line event
    public const string SCHEDULE = "sch"; // To indicate the following information is a event schedule
    public const string MOVE = "mov"; // To indicate the following information is a move event
    public const string REPAIR = "rep"; // To indicate the following information is a repair event
    public const string ATTACK = "atk"; // To indicate the following information is an attack event
    public const string CATAPULT_IMPACT = "cat"; // To indicate the following information is a catapult impact event
    public const string SPAWN = "spn"; // To indicate the following information is a spawn event
    public const string GATHER = "gat"; // To indicate the following information is a gather event
    public const string DEPOSIT = "dep"; // To indicate the following information is a deposit event
    /// <summary>
    /// One tag is used for both a conquest and a revolt.
    /// </summary>
    public const string CONQUER = "cqr"; // To indicate the following information is a conquer/revolt event
    public const string DEBUG = "dbg"; // To indicate the following information is a debug event
    public const string WINNER = "win"; // To indicate the following information is a winner event
    /// <summary>
    /// One tag is used for both a kill and an explosion.
    /// </summary>
    public const string KILL = "kil"; // To indicate the following information is a kill/explosion event
}
