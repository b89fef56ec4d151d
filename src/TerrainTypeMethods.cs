/*
 * Terrain enum with extensions for passability, resource checks, the resource each source yields
 * and a texture path built from the enum name.
 */
using UnityEngine;

public enum TerrainType { Plains, WoodSource, IronSource, CrystalSource, Mountain, Water, None }

// Keep in sync with Unity code (Scripts/Extensions.cs)
internal static class TerrainTypeMethods
{
    public static bool IsPassable(this TerrainType type)
    {
        // Relies on the enum's order: Plains and the resource terrains after it pass.
        return type <= TerrainType.CrystalSource;
    }
    public static bool IsAResource(this TerrainType type)
    {
        // Relies on the three source terrains being consecutive in the enum.
        return type >= TerrainType.WoodSource && type <= TerrainType.CrystalSource;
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
        // Non-resource terrain also returns Wood, so callers should check IsAResource first.
        return ResourceType.Wood;
    }
    public static string GetSpritePath(this TerrainType type)
    {
        // For example, Mountain gives "Textures/Terrain/Mountain".
        return "Textures/Terrain/" + type.ToString();
    }
}
