/*
 * ResourceType enum with an initial value multiplier per type: wood is 1, and iron and crystal
 * come from GameConstants.
 */
using UnityEngine;

public enum ResourceType { Wood, Iron, Crystal }

// Keep in sync with Unity code (Scripts/Extensions.cs)
internal static class ResourceTypeMethods
{
    public static float GetInitialResourceValueMultiplier(this ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Wood:
                return 1;
            case ResourceType.Iron:
                return GameConstants.INITIAL_IRON_VALUE;
            case ResourceType.Crystal:
                return GameConstants.INITIAL_CRYSTAL_VALUE;
        }
        // Only reached for values outside the three named members, such as a cast integer.
        return 0;
    }
}
