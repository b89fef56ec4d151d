/*
 * Integer board tile coordinate with neighbour and distance tests, offset, clamping and wrapping
 * helpers. Value equality and ordering by x then y let it serve as a dictionary key or be sorted.
 */
using System;
using UnityEngine;

public class Location : IComparable<Location>
{
    public int x;
    public int y;
    /// <summary>
    /// Constructor for Location, represents a single tile on the board
    /// </summary>
    /// <param name="_x">Width dimension, left to right starting on 0</param>
    /// <param name="_y">Height dimension, top to bottom starting on 0</param>
    public Location(int _x, int _y)
    {
        x = _x;
        y = _y;
    }

    public Location(Location other)
    {
        x = other.x;
        y = other.y;
    }

    public bool AdjacentTo(Location other)
    {
        // True when each axis differs by at most 1, so the eight surrounding tiles and the tile
        // itself all count.
        return x - other.x > -2 && x - other.x < 2 && y - other.y > -2 && y - other.y < 2;
    }
    public int DistanceTo(Location other)
    {
        // Squared Euclidean distance with no square root, e.g. [0,0] to [3,4] gives 25; use it
        // only for comparing.
        return (x - other.x) * (x - other.x) + (y - other.y) * (y - other.y);
    }

    public Location AddOffset(Location offset)
    {
        return new Location(x + offset.x, y + offset.y);
    }
    public Location AddOffset(int xOff, int yOff)
    {
        return new Location(x + xOff, y + yOff);
    }
    public Location BoundToMap(int mapWidth, int mapHeight)
    {
        // Clamps each axis into 0..size-1, e.g. [-3,12] on a 10 by 10 map gives [0,9].
        return new Location(Mathf.Clamp(x, 0, mapWidth - 1), Mathf.Clamp(y, 0, mapHeight - 1));
    }
    public Location GetModuloLocation(int mapWidth, int mapHeight)
    {
        // Adding the size before the second modulo keeps negative values in range, e.g. x = -1 on
        // width 10 gives (-1 % 10 + 10) % 10 = 9.
        return new Location((x % mapWidth + mapWidth) % mapWidth, (y % mapHeight + mapHeight) % mapHeight);
    }
    public bool IsOnMap(int mapWidth, int mapHeight)
    {
        return x >= 0 && x < mapWidth && y >= 0 && y < mapHeight;
    }
    public override string ToString()
    {
        return "[" + x + "," + y + "]";
    }
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        Location comparer = obj as Location;
        return x == comparer.x && y == comparer.y;

    }
    public override int GetHashCode()
    {
        // Distinct for y in 0..999; other coordinates can collide, which only slows lookups
        // because Equals decides.
        return x * 1000 + y;
    }
    public int CompareTo(Location other)
    {
        // Orders by x first, then by y.
        if (x != other.x) return x.CompareTo(other.x);
        if (y != other.y) return y.CompareTo(other.y);
        return 0;
    }
}
