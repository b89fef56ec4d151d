/*
 * Maps map-editor palette items to terrain or entity types, relying on the enum's declaration
 * order: items up to Water are repeatable terrain, items up to CrystalSource are terrain, and the
 * rest are entities or bases.
 */
using UnityEngine;

/// <summary>
/// Reordering these values changes IsTerrain and IsMultiplaceableTerrain, which compare by
/// position.
/// </summary>
public enum SelectedItem { Plains, Mountain, Water, WoodSource, IronSource, CrystalSource, Town, Scout, Soldier, Archer, Knight, Mage, Tower, TeamABase, TeamBBase }

internal static class SelectedItemMethods
{
    /** Returns true if the selected item can be placed multiple times. */
    public static bool IsMultiplaceableTerrain(this SelectedItem selectedItem)
    {
        return selectedItem <= SelectedItem.Water;
    }

    public static bool IsTerrain(this SelectedItem selectedItem)
    {
        // Six items count as terrain, Plains through CrystalSource; Town is the first non-terrain
        // item.
        return selectedItem <= SelectedItem.CrystalSource;
    }

    public static TerrainType GetTerrain(this SelectedItem selectedItem)
    {
        switch (selectedItem)
        {
            case SelectedItem.Plains: return TerrainType.Plains;
            case SelectedItem.Mountain: return TerrainType.Mountain;
            case SelectedItem.Water: return TerrainType.Water;
            case SelectedItem.WoodSource: return TerrainType.WoodSource;
            case SelectedItem.IronSource: return TerrainType.IronSource;
            case SelectedItem.CrystalSource: return TerrainType.CrystalSource;
            // Any non-terrain item is logged and falls back to Plains.
            default:
                Debug.Log("SelectedItem.GetTerrain: unexpected selectedItem " + selectedItem.ToString());
                break;
        }
        return TerrainType.Plains;
    }

    public static EntityType GetEntity(this SelectedItem selectedItem)
    {
        switch (selectedItem)
        {
            case SelectedItem.Scout: return EntityType.Scout;
            case SelectedItem.Soldier: return EntityType.Soldier;
            case SelectedItem.Archer: return EntityType.Archer;
            case SelectedItem.Knight: return EntityType.Knight;
            case SelectedItem.Mage: return EntityType.Mage;
            case SelectedItem.Tower: return EntityType.Tower;
            case SelectedItem.Town: return EntityType.Town;
            // Terrain items and both team bases reach here and fall back to Town after logging;
            // for example GetEntity(TeamABase) returns Town.
            default:
                Debug.Log("SelectedItem.GetEntity: unexpected selectedItem " + selectedItem.ToString());
                break;
        }
        return EntityType.Town;
    }
}
