/*
 * Team enum with colour, opponent and one-letter label extensions; Neutral, like any unnamed
 * value, maps to gray, Neutral and "N".
 */
using UnityEngine;

public enum Team { TeamA, TeamB, Neutral }

// Keep in sync with Unity code (Scripts/Extensions.cs)
internal static class TeamMethods
{
    public static Color GetColor(this Team team)
    {
        if (team == Team.TeamA) return Color.blue;
        if (team == Team.TeamB) return Color.red;
        return Color.gray;
    }

    public static Team Opposite(this Team team)
    {
        switch (team)
        {
            case Team.TeamA: return Team.TeamB;
            case Team.TeamB: return Team.TeamA;
        }
        // Neutral has no opponent and maps to itself.
        return Team.Neutral;
    }
    public static string ToShortString(this Team team)
    {
        switch (team)
        {
            case Team.TeamA: return "A";
            case Team.TeamB: return "B";
        }
        return "N";
    }
}
