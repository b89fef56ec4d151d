using UnityEngine;

/// <summary>
/// The symmetry dropdown's options in order; NONE, no map yet, is not one of them.
/// </summary>
public enum Symmetry { ROTATIONAL, HORIZONTAL, VERTICAL, NONE }

internal static class SymmetryMethods
{
    /// <summary>
    /// Case-insensitive; anything else is logged and gives NONE.
    /// </summary>
    public static Symmetry GetSymmetry(string symmetry)
    {
        if (symmetry.ToLower().Equals("rotational"))
        {
            return Symmetry.ROTATIONAL;
        }
        else if (symmetry.ToLower().Equals("horizontal"))
        {
            return Symmetry.HORIZONTAL;
        }
        else if (symmetry.ToLower().Equals("vertical"))
        {
            return Symmetry.VERTICAL;
        }
        Debug.Log("unexpected symmetry: " + symmetry);
        return Symmetry.NONE;
    }
}
