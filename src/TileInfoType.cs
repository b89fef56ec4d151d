/*
 * Lists which kind of tile content a selection targets, with helpers to test, toggle and colour a
 * selection.
 */
using UnityEngine;

// Constants for each type of info in a tile
public enum TileInfoType {
    ANY, EMPTY, ENTITY, TILE
}

static class TileInfoTypeMethods
{
    /// <summary>
    /// ANY accepts both entities and tiles, while EMPTY accepts neither.
    /// </summary>
    public static bool AllowsEntity(this TileInfoType type) {
        return type == TileInfoType.ANY || type == TileInfoType.ENTITY;
    }

    public static bool AllowsTile(this TileInfoType type) {
        return type == TileInfoType.ANY || type == TileInfoType.TILE;
    }

    /// <summary>
    /// Toggles between ENTITY and TILE; ANY and EMPTY map to themselves.
    /// </summary>
    public static TileInfoType GetNextType(this TileInfoType type) {
        if (type == TileInfoType.ENTITY) {
            return TileInfoType.TILE;
        } else if (type == TileInfoType.TILE) {
            return TileInfoType.ENTITY;
        } else {
            return type;
        }
    }

    public static Color GetColor(this TileInfoType type) {
        if (type == TileInfoType.ENTITY) {
            return new Color(0.92156862745f, 0.92156862745f, 0.37254901961f, 1);
        } else if (type == TileInfoType.TILE) {
            return new Color(0.92156862745f, 0.92156862745f, 0.37254901961f, 1);
        } else {
            // Types other than ENTITY and TILE are drawn fully transparent.
            return Color.clear;
        }
    }
}
