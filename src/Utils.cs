using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Scene names, board constants, the chosen replay files and small helpers shared by the scripts.
/// </summary>
public static class Utils
{
    public const string MAIN_MENU_SCENE = "MainMenu";
    public const string REPLAY_SCENE = "Replay";
    public const string MAP_EDITOR_SCENE = "MapEditor";

    /// <summary>
    /// Border around the board's cells, in pixels.
    /// </summary>
    public const int BOARD_BORDER_WIDTH = 10;

    public const bool DEBUG = true;

    /// <summary>
    /// The replay files chosen in the file panel; the replay scene plays them in this order.
    /// </summary>
    public static string[] REPLAY_FILE_PATH_ARRAY;

    /// <summary>
    /// Turns a [x][y] grid into [y][x]; the grid need not be square.
    /// </summary>
    public static List<List<T>> TransposeSquareMatrix<T>(List<List<T>> matrix)
    {
        var transposed = new List<List<T>>();
        for (int y = 0; y < matrix[0].Count; y++)
        {
            transposed.Add(new List<T>());
            for (int x = 0; x < matrix.Count; x++)
            {
                transposed[y].Add(matrix[x][y]);
            }
        }
        return transposed;
    }

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Kept for the highest verbosity level: it logs only in a build that defines DEBUG_VERBOSE_3.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_VERBOSE_3")]
    public static void DEBUG_VERBOSE_3(string message)
    {
        Log(message);
    }

    public static void ASSERT(bool condition)
    {
        if (DEBUG) Debug.Assert(condition);
    }

    /// <summary>
    /// Replays write '.' decimals whatever the machine's culture.
    /// </summary>
    public static float StringToFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
