using UnityEngine;

public enum TerrainType { Plains, WoodSource, IronSource, CrystalSource, Mountain, Water, None }

// Keep in sync with Unity code (Scripts/Extensions.cs)
internal static class TerrainTypeMethods
{
    public static bool IsPassable(this TerrainType type)
    {
        // Relies on the enum's integer values: 0 to 3 pass, so the resource terrains at 1 to 3 are
        // passable too.
        return (int)type <= 3;
    }
    public static bool IsAResource(this TerrainType type)
    {
        return (int)type >= 1 && (int)type <= 3;
    }
    public static ResourceType GetResourceType(this TerrainType type)
    {
        switch (type)
        {
            case TerrainType.WoodSource:
                return ResourceType.Wood;
            case TerrainType.IronSource:
                return ResourceType.Iron;
            case TerrainType.CrystalSource:
                return ResourceType.Crystal;
        }
        // Non-resource terrain falls back to Wood, so check IsAResource first.
        return ResourceType.Wood;
    }
    public static string GetSpritePath(this TerrainType type)
    {
        // The texture file must be named exactly like the enum value.
        return "Textures/Terrain/" + type.ToString();
    }
}
