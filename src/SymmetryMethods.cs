using UnityEngine;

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
